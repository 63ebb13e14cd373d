/*
 * Base behaviour that destroys a transform's GameObject only when the transform is non-null.
 */
using UnityEngine;

public class CMonoBehaviour : MonoBehaviour
{
    public void DestroyIfExist(Transform objTransform)
    {
        if (objTransform != null)
        {
            Destroy(objTransform.gameObject);
        }
    }
}
