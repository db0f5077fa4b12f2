/*
 * Draws a sky dome model with a sky and cloud effect, centred on the camera. Load must run before
 * SetSkyToNight or Draw, since it fetches the dome model, the effect and their textures from
 * UISystem.Content and sets the effect's fixed parameters. Draw scales the dome, moves it to the
 * camera with Z pinned at -20, passes real time and the combined matrix to the effect, and issues
 * the draw calls for each non-empty mesh part itself inside the first pass.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UILibrary
{
    public class UISkyDome
    {
        //This needs to be loaded for this to work.
        internal Model Dome = null;
        internal Effect SkyEffect = null;
        internal Texture3D SkyNoise = null;

        private Matrix ObjectMatrix = Matrix.Identity;

        private float ScaleX = 250f;
        private float ScaleY = 250f;
        private float ScaleZ = 250f;

        private float aspectRatio = 16f / 18f;
        private bool IsNight = false;

        private Vector3 cp = Vector3.Zero;

        /// <summary>
        /// 45 degree field of view, aspect 32/18 (about 1.78), near plane 1 and far plane 175000;
        /// Draw combines View with this matrix rather than with its Projection argument.
        /// </summary>
        private Matrix Perspective = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), 32f / 18f, 1, 175000f);

        /// <summary>
        /// Uniform scale of 25 applied to the dome before it is moved to the camera.
        /// </summary>
        private Matrix PreCompute = Matrix.CreateScale(25f, 25f, 25f);

        Vector4 Camera = new Vector4(0, 0, 0, 1);

        public UISkyDome()
        {
        }

        public void Load()
        {		   
            //This needs to be loaded for this to work.
            Dome = UISystem.Content.Load<Model>(@"Skies\SkyDome");
            SkyEffect = UISystem.Content.Load<Effect>(@"Models\BlueSky_1");

            //This needs to be loaded for this to work.
            SkyNoise = UISystem.Content.Load<Texture3D>(@"Models\NoiseVolume");

            SkyEffect.Parameters["Noise_Tex"].SetValue(SkyNoise);
            // Each channel is 127 of 255, about 0.498 as a vector component.
            SkyEffect.Parameters["cloudColor"].SetValue(new Color((byte)127, (byte)127, (byte)127).ToVector4());

            SkyEffect.Parameters["skyColor"].SetValue(new Vector4(0.32846f, 0.169565f, 0.055f, 1f));

            SkyEffect.Parameters["skyColor2"].SetValue(new Vector4(.0832f, .0565f, .2962f, 1f));
            // The direction is normalized to unit length first and carried with W set to 0.
            SkyEffect.Parameters["lightDir"].SetValue(new Vector4(Vector3.Normalize(new Vector3(.92056f, .28344f, .26876f)), 0f));

            SkyEffect.CurrentTechnique = SkyEffect.Techniques[@"BlueSky_1"];


            SkyEffect.Parameters["IsNight"].SetValue(0f);

            SkyEffect.Parameters["skyScale"].SetValue(1f);
            SkyEffect.Parameters["noiseScale"].SetValue(2f);

            SkyEffect.Parameters["NightTexture"].SetValue(UISystem.Content.Load<Texture2D>(@"Skies\Stars"));
        }

        /// <summary>
        /// The parameter hides the IsNight field, so only the effect's float switch changes: 1 for
        /// night, 0 for day.
        /// </summary>
        public void SetSkyToNight(bool IsNight)
        {
            if (IsNight)
            {
                SkyEffect.Parameters["IsNight"].SetValue(1f);
            }
            else
            {
                SkyEffect.Parameters["IsNight"].SetValue(0f);
            }
        }

        public void Draw(ref GameTime gt, ref Matrix Projection, ref Matrix View, ref Vector3 CameraPosition)
        {
            cp = CameraPosition;
            cp.Z = -20;

            // Scale comes before translation, so the offset is not scaled: with the camera at (10,
            // 5, 3), cp becomes (10, 5, -20) and a dome vertex at (1, 0, 0) lands at (35, 5, -20).
            ObjectMatrix = PreCompute * Matrix.CreateTranslation(cp);

            // Time is given in minutes of real time; 90 seconds gives 1.5.
            SkyEffect.Parameters["time_0_X"].SetValue((float)gt.TotalRealTime.TotalMinutes);
            SkyEffect.Parameters["view_proj_matrix"].SetValue(ObjectMatrix * View * Perspective);


            SkyEffect.Begin(SaveStateMode.SaveState);

            SkyEffect.CurrentTechnique.Passes[0].Begin();

            for (int i = 0; i < Dome.Meshes.Count; i++)
            {
                for (int index = 0; index < Dome.Meshes[i].MeshParts.Count; ++index)
                {
                    // Parts without primitives are skipped; for the others the vertex declaration,
                    // vertex stream and index buffer are bound before each indexed draw.
                    if (Dome.Meshes[i].MeshParts[index].PrimitiveCount > 0)
                    {
                        UISystem.Device.VertexDeclaration = Dome.Meshes[i].MeshParts[index].VertexDeclaration;
                        UISystem.Device.Vertices[0].SetSource(Dome.Meshes[i].VertexBuffer, Dome.Meshes[i].MeshParts[index].StreamOffset, Dome.Meshes[i].MeshParts[index].VertexStride);
                        UISystem.Device.Indices = Dome.Meshes[i].IndexBuffer;

                        UISystem.Device.DrawIndexedPrimitives(PrimitiveType.TriangleList, Dome.Meshes[i].MeshParts[index].BaseVertex, 0, Dome.Meshes[i].MeshParts[index].NumVertices, Dome.Meshes[i].MeshParts[index].StartIndex, Dome.Meshes[i].MeshParts[index].PrimitiveCount);
                    }
                }
            }

            SkyEffect.CurrentTechnique.Passes[0].End();

            SkyEffect.End();
        }
    }
}
