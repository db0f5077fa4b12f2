// Stands in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Graphics). Nothing is
// rendered: the GraphicsDevice is a stand-in screen that records what each SpriteBatch draws, so
// a host can read after a frame what a player would see. Textures, fonts, effects and models are
// blank placeholders.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        AlphaBlend
    }

    public enum SpriteSortMode
    {
        Deferred,
        Immediate
    }

    public enum SaveStateMode
    {
        SaveState
    }

    public enum SpriteEffects
    {
        None
    }

    public enum PrimitiveType
    {
        TriangleList
    }

    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
            A = 255;
        }

        public Color(float r, float g, float b, float a)
        {
            R = ToByte(r);
            G = ToByte(g);
            B = ToByte(b);
            A = ToByte(a);
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0.0f, 1.0f) * 255.0f);
        }

        public Vector4 ToVector4()
        {
            return new Vector4(R / 255.0f, G / 255.0f, B / 255.0f, A / 255.0f);
        }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color LightGreen { get { return new Color(144, 238, 144); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
        public static Color LightYellow { get { return new Color(255, 255, 224); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
    }

    /// <summary>
    /// One sprite or string drawn on the stand-in screen: the texture's asset name or the text,
    /// its top-left position and its colour.
    /// </summary>
    public class DrawRecord
    {
        public string Texture;
        public string Text;
        public Vector2 Position;
        public Color Color;
    }

    public class GraphicsDevice
    {
        /// <summary>
        /// Everything drawn since the host last cleared it.
        /// </summary>
        public readonly List<DrawRecord> Drawn = new List<DrawRecord>();
        /// <summary>
        /// The primitives handed to DrawIndexedPrimitives since the host last cleared it.
        /// </summary>
        public int PrimitivesDrawn = 0;
        public VertexDeclaration VertexDeclaration;
        public IndexBuffer Indices;
        public readonly VertexStream[] Vertices = { new VertexStream() };

        /// <summary>
        /// Only adds primitiveCount to PrimitivesDrawn; unlike XNA, which renders, the arguments
        /// and bound buffers are unused and nothing reaches the screen.
        /// </summary>
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
            PrimitivesDrawn += primitiveCount;
        }
    }

    public class VertexDeclaration
    {
    }

    public class VertexBuffer
    {
    }

    public class IndexBuffer
    {
    }

    public class VertexStream
    {
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
        }
    }

    public abstract class GraphicsResource : IDisposable
    {
        public string Name;
        public bool IsDisposed;

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public abstract class Texture : GraphicsResource
    {
    }

    /// <summary>
    /// A blank placeholder picture; every texture has the same size.
    /// </summary>
    public class Texture2D : Texture
    {
        public int Width = 64;
        public int Height = 64;

        internal Texture2D()
        {
        }
    }

    public class Texture3D : Texture
    {
        internal Texture3D()
        {
        }
    }

    /// <summary>
    /// A blank placeholder font with fixed metrics: every character is CharacterWidth pixels wide
    /// plus Spacing, and every line LineSpacing high.
    /// </summary>
    public class SpriteFont
    {
        internal const int CharacterWidth = 16;
        public char? DefaultCharacter;
        public float Spacing = 0;
        public int LineSpacing = 32;

        internal SpriteFont()
        {
        }

        /// <summary>
        /// Widths ignore the characters themselves, unlike XNA's per-glyph metrics: "ab\ncde"
        /// measures 3 × 16 = 48 wide and 2 × 32 = 64 high.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            string[] Lines = text.Split('\n');
            int Longest = 0;
            foreach (string Line in Lines)
                Longest = Math.Max(Longest, Line.Length);
            return new Vector2(Longest * (CharacterWidth + Spacing), Lines.Length * LineSpacing);
        }
    }

    public class SpriteBatch
    {
        private GraphicsDevice Device;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            Device = graphicsDevice;
        }

        /// <summary>
        /// Begin and End do nothing here, so Draw records even outside a Begin/End pair, where
        /// XNA's SpriteBatch throws.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
        }

        public void End()
        {
        }

        private void Record(Texture2D texture, string text, float x, float y, Color color)
        {
            DrawRecord Item = new DrawRecord();
            Item.Texture = texture == null ? null : texture.Name;
            Item.Text = text;
            Item.Position = new Vector2(x, y);
            Item.Color = color;
            Device.Drawn.Add(Item);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Record(texture, null, position.X, position.Y, color);
        }

        /// <summary>
        /// The source rectangle is ignored, so part of a texture records the same as the whole
        /// texture.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Record(texture, null, position.X, position.Y, color);
        }

        /// <summary>
        /// Only the rectangle's top-left corner is kept; its width and height, which XNA uses to
        /// stretch the sprite, are dropped.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Record(texture, null, destinationRectangle.X, destinationRectangle.Y, color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Record(texture, null, destinationRectangle.X, destinationRectangle.Y, color);
        }

        /// <summary>
        /// Rotation, origin, effects and layer depth are ignored as well.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            Record(texture, null, destinationRectangle.X, destinationRectangle.Y, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            Record(null, text, position.X, position.Y, color);
        }
    }

    public class Model
    {
        public readonly List<ModelMesh> Meshes = new List<ModelMesh>();

        /// <summary>
        /// A placeholder model has no meshes, so loops over Meshes draw nothing.
        /// </summary>
        internal Model()
        {
        }
    }

    public class ModelMesh
    {
        public readonly List<ModelMeshPart> MeshParts = new List<ModelMeshPart>();
        public VertexBuffer VertexBuffer;
        public IndexBuffer IndexBuffer;
    }

    public class ModelMeshPart
    {
        public int PrimitiveCount;
        public VertexDeclaration VertexDeclaration;
        public int StreamOffset;
        public int VertexStride;
        public int BaseVertex;
        public int NumVertices;
        public int StartIndex;
    }

    /// <summary>
    /// A blank placeholder effect: its parameters keep the last value set, and its techniques and
    /// passes draw nothing.
    /// </summary>
    public class Effect : GraphicsResource
    {
        public readonly EffectCollection<EffectParameter> Parameters = new EffectCollection<EffectParameter>();
        public readonly EffectCollection<EffectTechnique> Techniques = new EffectCollection<EffectTechnique>();
        public EffectTechnique CurrentTechnique;

        internal Effect()
        {
        }

        public void Begin(SaveStateMode saveStateMode)
        {
        }

        public void End()
        {
        }
    }

    /// <summary>
    /// An effect's parameters or techniques by name; a name not asked for before gets a new one.
    /// </summary>
    public class EffectCollection<T> where T : new()
    {
        private Dictionary<string, T> Items = new Dictionary<string, T>();

        public T this[string name]
        {
            // An unknown name makes and keeps a new item here, whereas XNA's collections give
            // null.
            get
            {
                if (!Items.ContainsKey(name))
                    Items[name] = new T();
                return Items[name];
            }
        }
    }

    public class EffectParameter
    {
        private object Value;

        public void SetValue(float value) { Value = value; }
        public void SetValue(Vector4 value) { Value = value; }
        public void SetValue(Matrix value) { Value = value; }
        public void SetValue(Texture value) { Value = value; }

        public float GetValueSingle() { return (float)Value; }
        public Matrix GetValueMatrix() { return (Matrix)Value; }
    }

    public class EffectTechnique
    {
        public readonly EffectPass[] Passes = { new EffectPass() };
    }

    public class EffectPass
    {
        public void Begin()
        {
        }

        public void End()
        {
        }
    }
}
