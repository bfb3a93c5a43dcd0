using UnityEngine;

[System.Serializable]
public class SpawnPoint : MonoBehaviour
{
    public virtual void OnDrawGizmos()
    {
        // Editor-only marker; the icon name is looked up in the project's Gizmos folder.
        Gizmos.DrawIcon(this.transform.position, "Light Gizmo.tiff");
    }
}
