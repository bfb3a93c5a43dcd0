using UnityEngine;

[System.Serializable]
public class Shield : MonoBehaviour
{
    public Transform Target;

    public virtual void Update()
    {
        // Nothing happens without a target, so the shield then neither follows nor fades.
        if (this.Target)
        {
            this.transform.position = this.Target.position + Vector3.up * 0.3f;
            Color color = this.renderer.material.color;
            // Alpha falls 5% per frame, not per second; from 1 it drops under 0.01 after about 90
            // frames.
            color.a = this.renderer.material.color.a * 0.95f;
            this.renderer.material.color = color;
            if (this.renderer.material.color.a <= 0.01f)
                Destroy(this.gameObject);
        }
    }
}
