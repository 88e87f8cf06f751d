using System;
using UnityEngine;

[Serializable]
public class AAA_Setting
{
    public bool addValues;
    public Vector3 position;
    public Vector3 scale;
    public RectTransform rectTransform;
    public float rtWidth;
    public float rtHeight;
}
