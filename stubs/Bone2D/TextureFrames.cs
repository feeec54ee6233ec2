// Stand-in for Bone2D's texture frames data (the armature's materials).
using System;
using UnityEngine;

namespace Bone2D
{
    [Serializable]
    public class TextureFrames
    {
        public Material[] materials = new Material[0];
    }
}
