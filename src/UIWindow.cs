/*
 * Forms the base of a window tree. A window keeps a position and an optional list of child
 * windows, created on the first AddChild. Update, SetWindowAlpha, SetVisible and both Draw
 * overloads pass down that list, skipping null entries. Positions are relative, because drawing
 * adds each window's X and Y to its parent's offset. The fade and thumbstick fields hold state
 * that subclasses drive from their own Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace UILibrary
{
    public class UIWindow
    {
        public Guid GUID;
        public Boolean Visible = true;
        public Boolean DimBefore = false;
        public Vector2 SizeBox = Vector2.Zero;
        internal Int32 X = 0;
        internal Int32 Y = 0;
        internal UIMessageHandler Callback;
        internal List<UIWindow> Children = null;
        /// <summary>
        /// In subclasses such as the title screen, FadeTimer holds the current fade level, and
        /// FadingIn and FadingOut say which way it is moving.
        /// </summary>
        internal Boolean FadingIn = false;
        internal Boolean FadingOut = false;
        internal Single FadeTimer = 0;
        /// <summary>
        /// Subclasses count this down to space out repeated left-stick moves.
        /// </summary>
        internal Single ThumbstickTimer = 0;

        public UIWindow()
        {
            // Each window gets its own GUID, so the game can tell windows and their messages
            // apart.
            GUID = Guid.NewGuid();
        }

        /// <summary>
        /// Updates only visible children and ignores their results; the base always returns false.
        /// </summary>
        public virtual Boolean Update(Single TimePassed)
        {
            if (Children == null) return (false);
            for (int i = 0; (i < Children.Count); i++)
            {
                if (Children[i] != null)
                {
                    if (Children[i].Visible==true)
                        Children[i].Update(TimePassed);
                }
            }
            return (false);
        }

        public virtual void Draw(Single TimePassed)
        {
        }

        public virtual void SetWindowAlpha(Single Amount)
        {
            if (Children != null)
            {
                for (int i = 0; (i < Children.Count); i++)
                {
                    if (Children[i] != null)
                    {
                        Children[i].SetWindowAlpha(Amount);
                    }
                }
            }
        }

        public virtual void SetVisible(Boolean IsVisible)
        {
            Visible = IsVisible;
            if (Children == null) return;
            for (int i = 0; (i < Children.Count); i++)
            {
                if (Children[i] != null)
                {
                    Children[i].SetVisible(IsVisible);
                }
            }
        }

        /// <summary>
        /// Children receive this window's X and Y plus the offset passed in. A window at (10, 20)
        /// under an offset of (100, 50) hands (110, 70) to its children.
        /// </summary>
        internal virtual void Draw(SpriteBatch Batch, Int32 ParentX, Int32 ParentY)
        {
            if (Children != null)
            {
                for (int i = 0; (i < Children.Count); i++)
                {
                    if (Children[i] != null)
                    {
                        Children[i].Draw(Batch, X + ParentX, Y + ParentY);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for a top-level window: its own X and Y become the offset for its children.
        /// </summary>
        internal virtual void Draw(SpriteBatch Batch)
        {
            if (Children != null)
            {
                for (int i = 0; (i < Children.Count); i++)
                {
                    if (Children[i] != null)
                    {
                        Children[i].Draw(Batch, X, Y);
                    }
                }
            }
        }

        internal virtual void Compute()
        {
        }

        public void SetXY(Int32 NewX, Int32 NewY)
        {
            X = NewX;
            Y = NewY;
        }

        public void AddChild(UIWindow Window)
        {
            if (Children == null)
            {
                Children = new List<UIWindow>();
            }
            Children.Add(Window);
        }

        public virtual void FadeWindowAlpha(float Amount)
        {
        }
    }
}
