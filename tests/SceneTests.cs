/*
 * Exercises scene components one frame at a time: the chasing player, the spinning object, the
 * raycast guide filter and the skinned-mesh part combiner. Each test builds objects with the Scene
 * base's Make helper, advances with Frame, then asserts on transforms, raycast results or the
 * combined mesh. Part builds one-triangle skinned parts so the combiner's merged vertices,
 * triangles and materials can be checked by their x offsets.
 */
using UnityEngine;
using Xunit;

public class SceneTests : Scene
{
    [Fact]
    public void PlayerTurnsToTheBallAndChasesItOnlyWhileInRangeAndMoving()
    {
        var player = Make<PlayerAI>("player");
        player.isMove = true;
        new GameObject("main_football").transform.position = new Vector3(5, 0, 0);

        // The player starts at the origin, so one frame must turn it to face the ball at x 5 and
        // step it to x 1.5.
        Frame();
        Assert.Equal(1f, player.transform.forward.x, 3);
        Assert.Equal(new Vector3(1.5f, 0, 0), player.transform.position);

        player.isMove = false;
        Frame();
        Assert.Equal(new Vector3(1.5f, 0, 0), player.transform.position);

        // With attakDistance at 1 the ball is 3.5 away, so the player is expected to stay put even
        // though isMove is true again.
        player.isMove = true;
        player.attakDistance = 1;
        Frame();
        Assert.Equal(new Vector3(1.5f, 0, 0), player.transform.position);
    }

    [Fact]
    public void SpinnerTurnsAboutZUntilPausedAndResetsItsEulerAngles()
    {
        var spinner = Make<RotateSelf>("spinner");
        Frame();
        Frame();
        // Two frames giving 20 degrees means the test expects 10 degrees of z rotation per frame.
        Assert.Equal(20f, spinner.transform.eulerAngles.z, 3);

        spinner.pause = true;
        Frame();
        Assert.Equal(20f, spinner.transform.eulerAngles.z, 3);

        // ResetEuler is expected to replace the whole rotation with (90, 0, 0), not just clear z.
        spinner.ResetEuler();
        Vector3 euler = spinner.transform.eulerAngles;
        Assert.Equal(90f, euler.x, 3);
        Assert.Equal(0f, euler.y, 3);
        Assert.Equal(0f, euler.z, 3);
    }

    [Fact]
    public void GuideFilterBlocksRaysThatHitAVillaOrRoadWithin1000()
    {
        var guide = Make<RaycasterFilerGuide>("guide");
        var camera = Make<Camera>("camera", new Vector3(0, 50, 0));
        // An x angle of 90 points the camera straight down at the 10-unit box at the origin, whose
        // top face is 45 units below it.
        camera.transform.eulerAngles = new Vector3(90, 0, 0);
        var box = Make<BoxCollider>("villa");
        box.size = new Vector3(10, 10, 10);
        var center = new Vector2(960, 540);

        Assert.True(guide.IsRaycastLocationValid(center, camera));

        box.gameObject.layer = LayerMask.NameToLayer("Villa");
        Assert.False(guide.IsRaycastLocationValid(center, camera));
        // A ray through pixel (10, 10) misses the box, so nothing blocks it.
        Assert.True(guide.IsRaycastLocationValid(new Vector2(10, 10), camera));

        box.gameObject.layer = LayerMask.NameToLayer("Road");
        Assert.False(guide.IsRaycastLocationValid(center, camera));

        // From a height of 1100 the box top is 1095 away, beyond the 1000 limit, so the ray is
        // expected to pass.
        camera.transform.position = new Vector3(0, 1100, 0);
        Assert.True(guide.IsRaycastLocationValid(center, camera));
    }

    /// <summary>
    /// Builds a part whose triangle starts at x, weighted fully to its own transform as its single
    /// bone, with a material named after the part and bounds centred on x.
    /// </summary>
    private static Transform Part(string name, float x)
    {
        var smr = Make<SkinnedMeshRenderer>(name);
        smr.sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(x, 0, 0), new Vector3(x + 1, 0, 0), new Vector3(x, 1, 0) },
            triangles = new[] { 0, 1, 2 },
            boneWeights = new[] { new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 } },
        };
        smr.bones = new[] { smr.transform };
        smr.sharedMaterials = new[] { new Material { name = name } };
        smr.localBounds = new Bounds(new Vector3(x, 0, 0), Vector3.one);
        return smr.transform;
    }

    [Fact]
    public void CombinePartsMergesTheActivePartsIntoTheRoleAndClearPartsEmptiesIt()
    {
        var renderer = Make<SkinnedMeshRenderer>("role");
        var role = renderer.gameObject.AddComponent<RoleSkinnedMeshCombine>();
        Transform[] parts = { Part("head", 0), Part("body", 2), Part("cape", 4) };

        role.CombineParts(parts, true);

        Assert.Same(renderer, role.SkinnedAvatarRenderer);
        Assert.Same(role.GetComponent<Animator>(), role.HeadAnimator);
        Assert.NotNull(role.HeadAnimator);
        // Only head and body are expected to be merged: head keeps x 0 and 1, body's x 2 and 3
        // follow, and the cape at x 4 is left out.
        Assert.Equal(new[] { 0f, 1f, 0f, 2f, 3f, 2f }, System.Array.ConvertAll(renderer.sharedMesh.vertices, v => v.x));
        // Body's triangle indices 0, 1, 2 are shifted by head's three vertices to 3, 4, 5.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, renderer.sharedMesh.triangles);
        Assert.Equal(new[] { "head", "body" }, System.Array.ConvertAll(renderer.sharedMaterials, m => m.name));
        // Every part is expected to be deactivated after combining, the cape included.
        Assert.All(parts, p => Assert.False(p.gameObject.activeSelf));
        Assert.Equal(new Vector3(0, 0, 0), renderer.localBounds.center);

        // ClearParts is expected to empty the role renderer's mesh and material.
        role.ClearParts();
        Assert.Null(renderer.sharedMesh);
        Assert.Null(renderer.sharedMaterial);
    }

    [Fact]
    public void CombiningKeepsThePartsMeshesWholeAndHandsTheirBonesToTheRole()
    {
        var renderer = Make<SkinnedMeshRenderer>("role");
        var role = renderer.gameObject.AddComponent<RoleSkinnedMeshCombine>();
        // The cape is a bare object with no renderer, which combining must tolerate.
        Transform[] parts = { Part("head", 0), Part("body", 2), new GameObject("cape").transform };
        Mesh head = parts[0].GetComponent<SkinnedMeshRenderer>().sharedMesh;
        head.subMeshCount = 2;

        role.CombineParts(parts, false);

        // The part's own mesh must come through unchanged, keeping its submesh count and bone
        // weights.
        Assert.Equal(2, head.subMeshCount);
        Assert.Equal(1f, head.boneWeights[0].weight0);
        Assert.Equal(new[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f }, System.Array.ConvertAll(renderer.sharedMesh.boneWeights, w => w.weight0));
        // The role is expected to take each merged part's bone, which here is the part's own
        // transform.
        Assert.Equal(new[] { parts[0], parts[1] }, renderer.bones);
    }
}
