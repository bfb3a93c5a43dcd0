/*
 * Draws RadarTexture on every GUI pass in the bottom-left corner, sized 15% of the screen width by
 * the lowest 20% of its height.
 */
using UnityEngine;

[System.Serializable]
public class Radar : MonoBehaviour
{
    public Texture2D RadarTexture;

    public virtual void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, Screen.height * 0.8f, Screen.width * 0.15f, Screen.height * 0.2f), this.RadarTexture);
    }
}
