/*
 * Merges the skinned meshes of several part objects into one SkinnedMeshRenderer on this object.
 * CombineParts gathers submeshes, bones and materials from each active part and hides the parts.
 * It then strips the bone weights from clones of the parts' meshes and builds the merged mesh from
 * the originals. ClearParts empties the merged renderer and needs an earlier CombineParts call to
 * have set SkinnedAvatarRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleSkinnedMeshCombine : MonoBehaviour
{
    public SkinnedMeshRenderer SkinnedAvatarRenderer
    {
        get;
        private set;
    }

    public Animator HeadAnimator
    {
        get;
        private set;
    }

    /// <summary>
    /// 清空部位数据
    /// </summary>
    public void ClearParts()
    {
        SkinnedAvatarRenderer.sharedMesh = null;
        SkinnedAvatarRenderer.sharedMaterial = null;
    }
    
    /// <summary>
    /// 同じメッシュと骨組みを使用したSkinnedMeshRendererを一つにまとめます  使用したGameObjectは非アクティブ化される
    /// </summary>
    /// <param name="allTransforms">結合対象のSkinnedMeshRendererが入ったGameObject達</param>
    /// <param name="isShareAnimator">Animatorを共有するかどうか</param>
    public  void CombineParts(Transform[] allTransforms, bool isShareAnimator)
    {
        List<CombineInstance> combineInstances = new List<CombineInstance>();
        List<Transform> allBones = new List<Transform>();

        // Needs at least three entries; element 2 is hidden first, so the merge loop below skips
        // it as inactive.
        allTransforms[2].gameObject.SetActive(false);
        if (isShareAnimator)
        {
            // Reuses or adds an Animator here and disables the legacy Animation on every part, so
            // only the shared Animator drives them.
            Animator animator = GetComponent<Animator>();
            if (animator == null)
                animator = gameObject.AddComponent<Animator>();
            HeadAnimator = animator;
            foreach (var target in allTransforms)
            {
                var anim = target.GetComponent<Animation>();
                if(null != anim)
                    anim.enabled = false;
            }
        }

        List<Material> allMaterials = new List<Material>();

        foreach (Transform tf in allTransforms)
        {
            if (!tf.gameObject.activeSelf)
            {
                //いなかった
                Debug.Log(tf.name + "が見つからなかった");
                continue;
            }

            SkinnedMeshRenderer smr = tf.GetComponent<SkinnedMeshRenderer>();
            
            // Skip if null
            if(smr == null)
                continue;
 
            // Each merged part is hidden, so only the combined renderer shows it.
            tf.gameObject.SetActive(false);

            //結合用のメッシュデータどんどん作成していく
            for (int sub = 0; sub < smr.sharedMesh.subMeshCount; sub++)
            {
                CombineInstance ci = new CombineInstance();
                ci.mesh = smr.sharedMesh;
                ci.subMeshIndex = sub;
                combineInstances.Add(ci);
            }

            //突合用のボーンデータを作成していく
            foreach (Transform bone in smr.bones)
            {
                allBones.Add(bone);
            }

            //突合用の素材をつくる
            foreach (Material mat in smr.materials)
            {
                if (mat.name != null)
                {
                    allMaterials.Add(mat);
                }
            }
        }

        //各非表示パーツの重さをゼロにして、
        foreach (Transform tf in allTransforms)
        {
            SkinnedMeshRenderer smr = tf.GetComponent<SkinnedMeshRenderer>();
            if (smr == null)
            {
                continue;
            }
            // The part gets a clone with zeroed weights, while the CombineInstances above still
            // reference the original meshes, so the merge is unaffected. This also runs for
            // inactive parts, including element 2.
            smr.sharedMesh = Instantiate(smr.sharedMesh);
            BoneWeight[] boneWeights = smr.sharedMesh.boneWeights;
            for (int j = 0; j < boneWeights.Length; j++)
            {
                boneWeights[j].weight0 = boneWeights[j].weight1 = boneWeights[j].weight2 = boneWeights[j].weight3 = 0;
            }
            smr.sharedMesh.boneWeights = boneWeights;
            smr.sharedMesh.subMeshCount = 1;
            Vector2[] uv = smr.sharedMesh.uv;
            // Clearing and then reassigning uv writes the same coordinates back to the clone.
            smr.sharedMesh.uv = null;
            smr.sharedMesh.uv = uv;
        }

        Mesh skinned = new Mesh();

        //突合用スキンメッシュレンダラーを作成していく
        if (SkinnedAvatarRenderer == null)
            SkinnedAvatarRenderer = GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer renderer = SkinnedAvatarRenderer;


        renderer.sharedMesh = skinned;

        //突合用スキンメッシュ作成
        skinned.CombineMeshes(combineInstances.ToArray(), true, false);

        gameObject.SetActive(true);
        renderer.sharedMaterials = allMaterials.ToArray();
        renderer.enabled = true;

        renderer.bones = allBones.ToArray();

        renderer.rootBone = null;

        renderer.useLightProbes = false;

        // Bounds are copied from the first part only, and only when it has a renderer.
        SkinnedMeshRenderer first = allTransforms[0].GetComponent<SkinnedMeshRenderer>();
        if (first != null)
            renderer.localBounds = first.localBounds;
    }
}
