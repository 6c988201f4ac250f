/*
 * Animates a water material every frame: the texture offset drifts diagonally, and the alpha and
 * tiling are re-applied from the public fields.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterMovement : MonoBehaviour
{
    public float speed;

    public float alpha;

    public float waveScale;

    public WaterMovement()
    {
        speed = 0.7f;
        alpha = 0.5f;
        waveScale = 3;
    }

    public virtual void Update()
    {
        // PingPong over 0–100, scaled by 0.15, keeps the offset within 0–15; at speed 0.7 it
        // climbs for about 143 s and then runs back.
        float offset = Mathf.PingPong(Time.time * speed, 100f) * 0.15f;
        gameObject.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, offset);
        var color = gameObject.GetComponent<Renderer>().material.color;
        color.a = alpha;
        gameObject.GetComponent<Renderer>().material.color = color;
        gameObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(waveScale, waveScale);
    }

    public virtual void Main()
    {
    }
}
