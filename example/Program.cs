// The start: does Unity's part and no more. It builds a scene holding each of the game's components, binds them
// to Lua, runs the game's Lua script (main.lua, or the path given) and steps frames with a few touches.
using System;
using System.IO;
using Geometry;
using LuaInterface;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Makes a GameObject with the given name at position (the origin when omitted) and adds one T
    /// to it. A caller that needs a second component adds it to the returned component's
    /// gameObject.
    /// </summary>
    static T Make<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Makes a skinned renderer with one triangle, its corners at (x,0,0), (x+1,0,0) and (x,1,0),
    /// and one material named like the part. The transform is returned because that is what the
    /// script receives. Parts at x = 0, 2 and 4 do not overlap.
    /// </summary>
    static Transform Part(string name, float x)
    {
        var smr = Make<SkinnedMeshRenderer>(name, Vector3.zero);
        smr.sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(x, 0, 0), new Vector3(x + 1, 0, 0), new Vector3(x, 1, 0) },
            triangles = new[] { 0, 1, 2 },
        };
        smr.sharedMaterials = new[] { new Material { name = name } };
        return smr.transform;
    }

    /// <summary>
    /// Makes a 64x64 texture whose 4096 pixels all have the same gray at full alpha.
    /// </summary>
    static Texture2D Texture(float gray)
    {
        var texture = new Texture2D(64, 64, TextureFormat.Alpha8, false);
        for (int x = 0; x < 64; x++)
            for (int y = 0; y < 64; y++)
                texture.SetPixel(x, y, new Color(gray, gray, gray));
        return texture;
    }

    /// <summary>
    /// Touches are set before the frame runs so that this frame's Input reads them. Afterwards the
    /// main camera, as XCamera sees it, is printed with its size to two decimals.
    /// </summary>
    static void Frame(string what, params Touch[] touches)
    {
        Input.SetTouches(touches);
        PlayerLoop.RunFrame();
        Camera cam = XCamera.Instance.MainCamera;
        Console.WriteLine($"-- {what}: camera at {cam.transform.position}, size {cam.orthographicSize:F2}");
    }

    static void Main(string[] args)
    {
        // The map starts shown with level 1; later frames set level 0 and then hide it.
        GMap.Instance.Visible = true;
        GMap.Instance.SetGlobalLevel(1);

        var camera = Make<Camera>("Main Camera", new Vector3(50, 60, 100));
        camera.orthographicSize = 30;
        camera.transform.eulerAngles = new Vector3(30, 0, 0);
        var pan = camera.gameObject.AddComponent<PanCamera>();

        var player = Make<PlayerAI>("player");
        player.isMove = true;
        new GameObject("main_football").transform.position = new Vector3(3, 0, 4);

        var spinner = Make<RotateSelf>("spinner");
        var role = Make<SkinnedMeshRenderer>("role").gameObject.AddComponent<RoleSkinnedMeshCombine>();
        var guide = Make<RaycasterFilerGuide>("guide");
        var guideCamera = Make<Camera>("guide camera", new Vector3(0, 50, 0));
        guideCamera.enabled = false;
        guideCamera.transform.eulerAngles = new Vector3(90, 0, 0);
        var villa = Make<BoxCollider>("villa");
        villa.size = new Vector3(10, 10, 10);
        villa.gameObject.layer = LayerMask.NameToLayer("Villa");
        var store = Make<PurchaseManager>("store");

        Frame("start");

        // The state is disposed when Main returns, after the last frame, so Lua functions handed
        // to components stay callable for every frame.
        using var lua = new LuaState();
        // Binding comes first because pushing an object looks up the metatable registered for its
        // type, or for its nearest registered base type, and otherwise falls back to the plain
        // object table.
        LuaBinder.Bind(lua);
        lua["cam"] = pan;
        lua["spinner"] = spinner;
        lua["role"] = role;
        lua["part0"] = Part("head", 0);
        lua["part1"] = Part("body", 2);
        lua["part2"] = Part("cape", 4);
        lua["guide"] = guide;
        lua["guideCamera"] = guideCamera;
        lua["villa"] = villa.gameObject;
        lua["store"] = store;
        lua["atlas"] = new Texture2D(64, 64, TextureFormat.Alpha8, false);
        lua["tex1"] = Texture(0.5f);
        lua["tex2"] = Texture(1f);
        // The first command-line argument names the script; without one, main.lua beside the
        // executable is used. A load or run error is thrown as LuaException.
        lua.DoFile(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "main.lua"));

        Frame("pan, one finger up", new Touch { position = new Vector2(900, 500), deltaPosition = new Vector2(0, 40) });
        // Position minus delta gives earlier points (900,550) and (1000,550), which are 100 apart;
        // the fingers now stand about 141 apart.
        Frame("pinch, two fingers drawn apart",
            new Touch { position = new Vector2(900, 500), deltaPosition = new Vector2(0, -50) },
            new Touch { position = new Vector2(1000, 600), deltaPosition = new Vector2(0, 50) });
        GMap.Instance.SetGlobalLevel(0);
        Frame("a touch on a map with no level", new Touch { position = new Vector2(900, 500) });
        Console.WriteLine($"   canMove {pan.canMove}");
        GMap.Instance.Visible = false;
        Frame("a touch on a hidden map", new Touch { position = new Vector2(900, 500), deltaPosition = new Vector2(0, 40) });
        Console.WriteLine($"player at {player.transform.position}, facing {player.transform.forward}");
        Console.WriteLine($"spinner at {spinner.transform.eulerAngles}");
    }
}
