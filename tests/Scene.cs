using System;
using System.IO;
using Geometry;
using UnityEngine;
using Xunit;

// The engine's scene, input and screen are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene
{
    protected Scene()
    {
        PlayerLoop.Clear();
        Input.SetTouches();
        Screen.width = 1920;
        Screen.height = 1080;
        Time.deltaTime = 0.1f;
        GMap.Instance.Visible = true;
        GMap.Instance.SetGlobalLevel(1);
    }

    protected static T Make<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    // Runs one frame with the given fingers on the screen.
    protected static void Frame(params Touch[] touches)
    {
        Input.SetTouches(touches);
        PlayerLoop.RunFrame();
    }

    protected static Touch Finger(float x, float y, float dx, float dy) =>
        new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };

    // What the scripts report through Debug.LogError while the action runs.
    protected static string Errors(Action action)
    {
        var errors = new StringWriter();
        var before = Console.Error;
        Console.SetError(errors);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(before);
        }
        return errors.ToString();
    }
}
