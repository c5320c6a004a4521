/*
 * Copies a SpriteWrapper's drawing state into public fields of a Unity component every frame,
 * where it can be read on the game object, and passes a rotation override the other way. Update
 * copies the frame, layer, size, rotation, scale and positions from spriteWrapper, and the id from
 * unityWrapper. The only values written back are OverrideRotation and RotationOverrideDelta. While
 * the override is on, StaticRenderer's getOrUpdateUnityWrapper replaces the wrapper's
 * RotationAngle with that delta on its next pass.
 */
using AssetLoading;
using Kingdoms;
using Kingdoms.Unity.Game;
using Stronghold.ShieldClient;
using UnityEngine;

namespace DXGraphics
{
    public class SpriteBehaviour : MonoBehaviour
    {
        public int mapx;
        public int mapy;
        public int maptype;
        public Texture ShieldTexture;
        public int USW_ID;
        public int TextureID;
        public string TextureName;
        public int SpriteNo;
        public int FrameID;
        public int AnimCount;
        public int Facing;
        public int Layer;
        public float TU1;
        public float TV1;
        public float TU2;
        public float TV2;
        public bool IsShield;
        public float Height;
        public float Width;
        public float LastDrawnWidth;
        public float LastDrawnHeight;
        public int OOCdrawCalls;
        public int DrawCalls;
        public int LastDrawPath;
        public int LastDrawSubPath;
        public int timesUpdatedSize;
        public float rotationDelta;
        public float rotationPosX;
        public float rotationPosY;
        public float centerX;
        public float centerY;
        public float scale;

        public float drawposX;
        public float drawposY;
        public float renderposX;
        public float renderposY;
        public float posX;
        public float posY;
        public float cornerOffsetX;
        public float cornerOffsetY;

        /// <summary>
        /// When set, Update pushes rotationDeltaOverride into the wrapper each frame; when cleared,
        /// the wrapper's override is turned off on the next Update.
        /// </summary>
        public bool OverrideRotation;
        public float rotationDeltaOverride;

        /// <summary>
        /// Both references are optional: Update skips the matching block when either one is null.
        /// </summary>
        public SpriteWrapper spriteWrapper;
        public UnitySpriteWrapper unityWrapper;

        public SpriteBehaviour()
        {
        }

        public SpriteBehaviour(SpriteWrapper wrapper, UnitySpriteWrapper usw)
        {
        }

        // Use this for initialization
        public void Start()
        {
        }

        // Update is called once per frame
        public void Update()
        {
            if (unityWrapper != null)
            {
                USW_ID = unityWrapper.id;
                
                // An empty name is replaced by the wrapper id, so id 42 names the object "42"; a
                // name that is already set is kept.
                if (gameObject.name == null || gameObject.name.Length < 1)
                {
                    gameObject.name = unityWrapper.id.ToString();
                }
            }

            if (spriteWrapper != null)
            {
                // Values are copied one way every frame, so editing these fields does not affect
                // the sprite, and the next Update overwrites the edits.
                AnimCount = spriteWrapper.AnimCount;
                Facing = spriteWrapper.Facing;
                Layer = spriteWrapper.Layer;
                SpriteNo = spriteWrapper.SpriteNo;
                TextureID = spriteWrapper.TextureID;
                FrameID = spriteWrapper.CurrentFramID;
                Height = spriteWrapper.Height;
                Width = spriteWrapper.Width;
                // While the override is on, the renderer overwrites RotationAngle with the
                // override delta, so this field then shows the override value.
                rotationDelta = spriteWrapper.RotationAngle;
                rotationPosX = spriteWrapper.RotationCenter.X;
                rotationPosY = spriteWrapper.RotationCenter.Y;
                scale = spriteWrapper.Scale;
                centerX = spriteWrapper.Center.X;
                centerY = spriteWrapper.Center.Y;

                drawposX = spriteWrapper.DrawPos.X;
                drawposY = spriteWrapper.DrawPos.Y;

                renderposX = spriteWrapper.RenderPosition.X;
                renderposY = spriteWrapper.RenderPosition.Y;

                posX = spriteWrapper.PosX;
                posY = spriteWrapper.PosY;

                cornerOffsetX = spriteWrapper.CornerOffsetX;
                cornerOffsetY = spriteWrapper.CornerOffsetY;

                // The flag is written every frame, not only when it changes, so clearing
                // OverrideRotation here always clears the wrapper's override.
                if (OverrideRotation)
                {
                    spriteWrapper.RotationOverrideDelta = rotationDeltaOverride;
                    spriteWrapper.OverrideRotation = true;
                }
                else
                {
                    spriteWrapper.OverrideRotation = false;
                }
            }
        }
    }
}
