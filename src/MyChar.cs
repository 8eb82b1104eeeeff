/*
 * Holds the player's pole and velocity; Update adds vec to World_Pos then multiplies vec by
 * FRICTION, and Render draws the pole's sprite centred on the scrolled position.
 */
using Microsoft.Xna.Framework;

namespace Magnet_XNA_
{
    //自機
    class MyChar : ObjectPos
    {
        //磁極
        int pol;

        public int POLARITY
        {
            set { pol = value; }
            get { return pol; }
        }

        public MyChar()
        {
            pol = (int)polarity.Normal;
        }

        public override void Zer()
        {
            base.Zer();
            vec = Vector3.Zero;
            pol = (int)polarity.Normal;
        }

        //移動
        public void Update()
        {
            Define def = new Define();

            World_Pos += vec;
            // 0.95 a frame: a speed of 10 becomes 9.5, then 9.025.
            vec *= def.FRICTION;
        }

        public void Render()
        {
            Rect rect = new Rect();

            Scleen_Pos = World_Pos - Program.game.move;
            pos = new Vector2(Scleen_Pos.X - 16, Scleen_Pos.Y - 16);

            Program.game.pSprite.Begin();
            // pol indexes myRect, so it must be 0, 1 or 2.
            Program.game.pSprite.Draw(Program.game.pTexMap2, pos, rect.myRect[pol], Color.White);
            Program.game.pSprite.End();
        }
    }
}
