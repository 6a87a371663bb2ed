/*
 * Keeps only the hair mesh at index GameContent.hairId, destroying the others at once, then
 * removes this component.
 */
using UnityEngine;

public class Hair : MonoBehaviour
{
    public SkinnedMeshRenderer[] hairs;

    void Awake()
    {
        for (int i = 0; i < hairs.Length; i++)
        {
            if (i != GameContent.hairId)
            {
                DestroyImmediate(hairs[i].gameObject);
            }
        }

        Destroy(this);
    }
}
