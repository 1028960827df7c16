/*
 * Mirrors Unity layer indices as constants, and each layer has a matching bitmask constant for
 * places where Unity expects a layer mask.
 */
using UnityEngine;

namespace Brasanix
{
    public static class Layers
    {
        public const int Default = 0;
        public const int TransparentFX = 1;
        public const int Ignore_Raycast = 2;
        public const int Water = 4;
        public const int UI = 5;
        public const int Gameplay = 8;
        public const int Effect = 9;
        public const int Background = 10;
        public const int Pastry = 11;
        public const int BrushPreview = 12;

        /// <summary>
        /// Each mask is 1 shifted left by its layer index, so Gameplay 8 gives 256 and Pastry 11
        /// gives 2048. A changed layer index needs its mask changed too.
        /// </summary>
        public const int DefaultMask = 1;
        public const int TransparentFXMask = 2;
        public const int Ignore_RaycastMask = 4;
        public const int WaterMask = 16;
        public const int UIMask = 32;
        public const int GameplayMask = 256;
        public const int EffectMask = 512;
        public const int BackgroundMask = 1024;
        public const int PastryMask = 2048;
        public const int BrushPreviewMask = 4096;
    }
}
