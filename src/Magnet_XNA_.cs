/*
 * Holds the world objects, HUD pieces, demo playback and sound control for a 2D XNA game in which
 * magnet blocks push or pull a player character. Blocks keep a world position that Update turns
 * into a screen position by subtracting the shared camera offset Program.game.move, and
 * MagnetBlock adds polarity, scripted motion, a force on the character and a Flare drawn over the
 * block. Most classes reach shared state through the static Program.game, which supplies elapsed
 * time, the SpriteBatch, textures and the character position, so they only work while the game
 * started in Main is running. The timer, compass, game-over and demo classes hold HUD and screen
 * state, and _Sound wraps an XACT sound bank with play and stop methods per cue. For a magnet
 * block, MakeFlare must run before Render or MagnetPower touches the flare, and Update sets the
 * screen position that Render draws at.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Magnet_XNA_
{
    /// <summary>
    /// Base state shared by the map objects: a world position, a screen position derived from it, a
    /// movement vector and the field range and strength that the magnet force formula reads.
    /// </summary>
    class ObjectPos
    {
        /// <summary>
        /// The fields pol and POLARITY are plain ints compared against these casts, so N is 0, S is
        /// 1 and Normal is 2; MainBase.polarity lists the same names in the same order, and Flare
        /// relies on that match.
        /// </summary>
        public enum polarity
        {
            N,
            S,
            Normal,
        }

        //座標
        public Vector3 World_Pos;

        //座標
        protected Vector3 Scleen_Pos;

        //2バイナリのスクリーン座標指定
        protected Vector2 pos;

        //範囲
        protected float magn_field;

        //磁気の強さ
        protected float magnet;

        //アクティブ
        public bool active;

        //表示判定
        public bool rend_active;

        //スプライト トランスフォーム マトリックス
        protected Matrix mat;

        //移動ベクトル
        public Vector3 vec;

        //当たり判定をしたか
        public bool hit;

        //コンストラクタ
        public ObjectPos()
        {
            World_Pos = new Vector3(0, 0, 0);
            Scleen_Pos = new Vector3(0, 0, 0);
            vec = new Vector3(0, 0, 0);
            // With these defaults the force falls off linearly over 130 units from the block, and
            // 0.25 is the strength at zero distance.
            magn_field = 130;
            magnet = 0.25f;
            active = false;
            rend_active = false;
            hit = false;
        }

        //自滅メソッド
        public virtual void Zer() 
        {
            // Puts the object back to the inactive, hidden state at the origin; vec and hit keep
            // their values.
            World_Pos = new Vector3(0, 0, 0);
            Scleen_Pos = new Vector3(0, 0, 0);
            active = false;
            rend_active = false;
        }

        //Getメソッド
        public Vector3 SCLEEN_POS { get { return Scleen_Pos; } }

        public float MAGN_FIELD { get { return magn_field; } }
        public float MAGNET { get { return magnet; } }
    }

    /// <summary>
    /// A map chip with a world position, a camera-relative screen position and on-screen culling,
    /// plus its distance to the character for the magnet test.
    /// </summary>
    class Block : ObjectPos
    {
        //起動地点の座標
        Vector3 StartPoint_pos;

        //到達地点の座標
        Vector3 target_pos;

        //世界座標系と現在の地点の距離
        public float between;

        //球体か
        public bool sphere;

        //getメソッド
        public Vector3 STARTPOINT_POS
        {
            set { StartPoint_pos = value; }
            get { return StartPoint_pos; }
        }
        
        protected Vector3 TARGET_POS
        {
            set { target_pos = value; }
        }

        public Block()
        {
            StartPoint_pos = new Vector3(0, 0, 0);
            target_pos = new Vector3(0, 0, 0);
            between = 0;
            sphere = false;
        }

        public override void Zer()
        {
            base.Zer();
            StartPoint_pos = Vector3.Zero;
            target_pos = Vector3.Zero;
            between = 0;
            sphere = false;
        }

        //距離を求める
        public void BetweenLine()
        {
            // The distance is measured to Program.game.MyPos, not to any character passed in, so
            // between is only correct for the character whose position the game keeps there.
            target_pos = Program.game.MyPos;
            between = Vector3.Distance(target_pos, World_Pos);
        }

        //更新
        public void Update()
        {
            // Inactive blocks skip the update, so their screen position and rend_active keep
            // whatever the last active update left.
            Define def = new Define();

            if (active)
            {
                // Subtracting the camera offset turns world coordinates into screen coordinates; a
                // block at world (500, 300) with move (400, 200) lands at screen (100, 100).
                Scleen_Pos = World_Pos - Program.game.move;
                mat = Matrix.CreateTranslation(Scleen_Pos);

                // The sprite is drawn from its top-left corner, so pos sits 16 units left of and
                // above the screen point, which centres the chip on Scleen_Pos.
                pos = new Vector2(Scleen_Pos.X - 16, Scleen_Pos.Y - 16);

                // A margin of one BLOCK_CHIP on every side keeps blocks that are partly past the
                // screen edge marked as visible.
                if (Scleen_Pos.X > - def.BLOCK_CHIP && Scleen_Pos.X < def.SCREEN_X + def.BLOCK_CHIP
                    && Scleen_Pos.Y > - def.BLOCK_CHIP && Scleen_Pos.Y < def.SCREEN_Y + def.BLOCK_CHIP)
                {
                    rend_active = true;
                }
                else
                {
                    rend_active = false;
                }
            }
        }
    }
    /// <summary>
    /// A block with a pole that adds a force to the character, draws an animated or sphere sprite
    /// and a flare, and can follow one of three looping motion paths.
    /// </summary>
    class MagnetBlock :Block
    {
        Vector3 target_pos;

        //放つ磁気の種類
        public int pol;

        /// <summary>
        /// Phase of the pulsing animation in Render; it grows by three times the elapsed time on
        /// each Render call, active or not.
        /// </summary>
        private float count;

        private Flare flare;

        public Vector3 speed;

        public int type;

        private int time;

        //磁場ブロックが動くかどうか
        public bool DynamicChip;

        //直交座標の参照に
        public void DynamicUpdate()
        {
            // Types 9, 12 and 15 share the vertical path, 10, 13 and 16 the combined path, and 11,
            // 14 and 17 the horizontal path; other types leave the block still even when
            // DynamicChip is set.
            if (DynamicChip)
            {
                switch(type)
                {
                    case 9:
                    case 12:
                    case 15:
                        MoveMap_15();
                        break;
                    case 10:
                    case 13:
                    case 16:
                        MoveMap_16();
                        break;
                    case 11:
                    case 14:
                    case 17:
                        MoveMap_17();
                        break;
                }
            }
        }

        /// <summary>
        /// Speed is an accumulated velocity: Y speed rises by 0.03 for 60 frames to 1.8, falls for
        /// 120 frames to -1.8, then rises for 60 frames back to 0. In exact arithmetic the Y moves
        /// total 54.9, -1.8 and -53.1, so the block returns to its start. On the 241st call time
        /// resets to 0 without changing speed.
        /// </summary>
        private void MoveMap_15()
        {
            time ++;

            if (time <= 60)
            {
                speed += new Vector3(0, 0.03f, 0);
            }
            else if (time <= 180)
            {
                speed -= new Vector3(0, 0.03f, 0);
            }
            else if (time <= 240)
            {
                speed += new Vector3(0, 0.03f, 0);
            }
            else
            {
                time = 0;
            }
            World_Pos += speed;
        }
        /// <summary>
        /// X speed climbs to 1.8 over 60 calls, falls to -1.8 by call 300 and returns to 0 by 480,
        /// while Y speed swings up to 0.6, down to -0.6, up and down again and back to 0. The Y
        /// speed therefore makes two swings for each X swing. At call 481 time resets.
        /// </summary>
        private void MoveMap_16()
        {
            time ++;
            if(time <= 60)
            { 
                speed += new Vector3(0.03f, 0.01f, 0); 
            }
            else if (time <= 180) 
            { 
                speed -= new Vector3(0, 0.01f, 0); 
            }
            else if(time <= 300)
            {
                speed -= new Vector3(0.03f, 0, 0);
                speed += new Vector3(0, 0.01f, 0);
            }
            else if(time <= 420)
            {
                speed -= new Vector3(0, 0.01f, 0);
            }
            else if(time <= 480)
            {
                speed += new Vector3(0.03f, 0.01f, 0);
            }
            else
            {
                time = 0;
            }

            World_Pos += speed;
        }
        /// <summary>
        /// Same timing as MoveMap_15 but on X: speed peaks at 1.8, drops to -1.8 and returns to 0
        /// over 240 calls, then time resets on the next call.
        /// </summary>
        private void MoveMap_17()
        {
            time ++;
            if (time <= 60)
            {
                speed += new Vector3(0.03f, 0, 0);
            }
            else if (time <= 180)
            {
                speed -= new Vector3(0.03f, 0, 0);
            }
            else if (time <= 240)
            {
                speed += new Vector3(0.03f, 0, 0);
            }
            else
            {
                time = 0;
            }
            World_Pos += speed;
        }

        public MagnetBlock()
        {
            time = 0;
            speed = new Vector3();
            type = 0;
            target_pos = Vector3.Zero;
            count = 0.0f;

            DynamicChip = false;
         }

        //フレア生成
        public void MakeFlare()
        {
            // The flare copies pol and magn_field at this moment, so pol must be set first; Render
            // and MagnetPower dereference flare, so this has to run before either of them for an
            // active block.
            flare = new Flare(pol, magn_field);
        }

        /// <summary>
        /// Clears the motion state, then base.Zer clears the Block and ObjectPos fields; pol,
        /// flare, vec and hit stay as they were.
        /// </summary>
        public override void Zer()
        {
            time = 0;
            speed = Vector3.Zero;
            type = 0;
            target_pos = Vector3.Zero;
            count = 0.0f;

            DynamicChip = false;
            sphere = false;
            active = false;
            base.Zer();
        }

        public void Render()
        {
            // Sin(count) + 1 lies in 0..2, so times 1.5 the frame index runs 0..3; for example sin
            // 0.5 gives 2.25 and frame 2, and frame 3 appears only when the sine is exactly 1.
            count += Program.game.fElapsedTime * 3.0f;
            int frame =
                (int)(Math.Abs(Math.Sin(count) + 1) * 1.5);

            Rect rectMap = new Rect();

            if (active && rend_active)
            {
                // N and S blocks pick their own sprite rows; a sphere draws a base tile then the
                // pole overlay at the same spot, and the other blocks draw the current pulse
                // frame.
                if (pol == (int)polarity.N)
                {
                    if (sphere)
                    {
                        Program.game.pSprite.Begin();
                        Program.game.pSprite.Draw(Program.game.pTexMap2,
                            pos,
                            rectMap.matRect[0],
                            Color.White);
                        Program.game.pSprite.Draw(Program.game.pTexMap2,
                            pos,
                            rectMap.mapRect_N_Sphere[0],
                            Color.White);
                        Program.game.pSprite.End();
                    }
                    else
                    {
                        Program.game.pSprite.Begin();
                        Program.game.pSprite.Draw(Program.game.pTexMap2,
                            pos,
                            rectMap.mapRect_N[frame],
                            Color.White);
                        Program.game.pSprite.End();
                    }
                }
                else if (pol == (int)polarity.S)
                {
                    if (sphere)
                    {
                        Program.game.pSprite.Begin();
                        Program.game.pSprite.Draw(Program.game.pTexMap2,
                            pos,
                            rectMap.matRect[0],
                            Color.White);
                        Program.game.pSprite.Draw(Program.game.pTexMap2,
                            pos,
                            rectMap.mapRect_S_Sphere[0],
                            Color.White);
                        Program.game.pSprite.End();

                    }
                    else
                    {
                        Program.game.pSprite.Begin();
                        Program.game.pSprite.Draw(Program.game.pTexMap2,
                            pos,
                            rectMap.mapRect_S[frame],
                            Color.White);
                        Program.game.pSprite.End();
                    }
                }
                else if(sphere == false)
                {
                    // Normal-pole blocks use a 0..4 index from the same sine scaled by 2, and a
                    // Normal sphere draws no sprite, only the flare below.
                    Program.game.pSprite.Begin();
                    Program.game.pSprite.Draw(Program.game.pTexMap2,
                        pos,
                        rectMap.mapRect_Norm[
                        (int)( Math.Abs( Math.Sin(count) + 1) * 2)],
                        Color.White);
                    
                    Program.game.pSprite.End();
                }

                // Adding 16 back to the sprite corner puts the flare centre on the block's screen
                // position.
                flare.pos = pos + new Vector2(16, 16);
                flare.RenderFlare();
            }
        }

        //磁場にいるかどうか
        public void MagnetPower(ref MyChar my)
        {
            // Computes the push or pull the block puts on the character this call and adds it to
            // my.vec; Normal-pole and inactive blocks do nothing and leave this.vec as before.
            Define Def = new Define();

            if (active)
            {
                if (pol != (int)polarity.Normal)
                {
                    BetweenLine();
                    
                    //グリッド座標系と現在位置のベクトル
                    Vector3 vec = World_Pos - my.World_Pos;
                    // The unit vector points from the character to the block, so added as is it
                    // pulls the character in.
                    vec.Normalize();
                    
                    //同じ磁極なら反転する
                    if (pol == my.POLARITY)
                    {
                        // When the block's pole equals the character's, the direction flips and
                        // the force pushes the character away.
                        vec = -vec;
                    }

                    this.vec = vec;

                    //磁場の範囲にいるか
                    if (between <= magn_field && between >= Def.BLOCK_CHIP - 2)
                    {
                        //力の大きさを算出
                        float power = (1 - between / magn_field) * magnet;
                        // The strength falls linearly to zero at the field edge: at between 65
                        // with field 130 and magnet 0.25, power is (1 - 0.5) × 0.25 = 0.125.
                        // Inside BLOCK_CHIP - 2 of the block, or past the field, no force is
                        // added.
                        this.vec.X *= power;
                        this.vec.Y *= power;

                        // Forces from several blocks add up in the character's vec within the same
                        // frame.
                        my.vec += this.vec;

                        //フレアを表示させる
                        rend_active = true;
                        // Being in range marks the block visible even off screen until the next
                        // Update recomputes it; the flare only starts when the character has a
                        // pole and the game is in MainGame.
                        if (my.POLARITY != (int)polarity.Normal && Program.game.ModeTipe == Game1.gamemode.MainGame)
                        {
                            flare.rend_activ = true;
                        }
                    }
                    else
                    {
                        // Out of range, the stored vec is zeroed so it no longer reports a force.
                        this.vec = Vector3.Zero;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Only supplies a polarity enum to derived classes; its names and order match
    /// ObjectPos.polarity.
    /// </summary>
    class MainBase
    {
        public enum polarity
        { 
            N,
            S,
            Normal,
        }

        public MainBase()
        {
        }

   }

    /// <summary>
    /// An expanding, fading ring drawn additively around a magnet block; one pulse runs from scale
    /// 0 until it reaches the field's diameter, then stops until rend_activ is set again.
    /// </summary>
    class Flare :MainBase
    {
        private const float Flare_SIZE = 128;   //画像サイズ

        private float MAGNET_FILED;

        //中心地点から画面表示する座標変換
        Matrix mat;

        //フレアの大きさ
        float FlareScal;

        //フレアの大きさの値(教材)
        float a_Rate;

        //α値
        float alpha;

        //レンダー　フレア
        public bool rend_activ;

        //色の変化用
        int ColorType;

        //座標
        public Vector2 pos;

        //アクセス
        public bool Rend_activ { set { rend_activ = value; } }

        //磁極
        int pol;

        //コンストラクタ
        public Flare(int Pol, float feald)
        {
            pol = Pol;
            FlareScal = 0;
            a_Rate = 0;
            alpha = 0;
            rend_activ = false;
            ColorType = (int)polarity.N;

            MAGNET_FILED = feald;

            pos = new Vector2();
        }

        //描画フレア
        public void RenderFlare()
        {
            // Rate is the scale at which the 128-unit texture spans the field's diameter: a field
            // of 130 gives 260 / 128 = 2.03125.
            float Rate = (MAGNET_FILED * 2) / Flare_SIZE;
            
            if(rend_activ)
            {
                //フレアが大きくなる
                FlareScal += Program.game.fElapsedTime;
                // alpha falls from 1 at scale 0 toward 0 as the scale nears Rate, so the ring
                // fades as it grows.
                a_Rate = FlareScal / Rate;
                alpha = 1 - a_Rate;

                // Once past full size, the scale returns to 0 and the pulse ends; this frame still
                // draws with the values already computed.
                if (FlareScal > Rate)
                {
                    FlareScal = 0;
                    rend_activ = false;
                }

                //色の変化
                if (pol == (int)polarity.S)
                {
                    // The colour index is the opposite pole, so an N block uses ColorType 1 and an
                    // S block ColorType 0; a Normal block keeps the initial 0.
                    ColorType = (int)polarity.N; 
                }
                else if (pol == (int)polarity.N)
                {
                    ColorType = (int)polarity.S;
                }

                mat = Matrix.CreateScale(FlareScal) * mat;

                // Colour components are computed on a 0-255 scale and brought to the 0-1 of a
                // Vector4 colour. ColorType 1 at alpha 1 gives (255, 0, 255), and ColorType 0
                // gives (0, 63, 85).
                Color color =
                    new Color(
                        new Vector4(
                            (int)(255 * ColorType * alpha) / 255f,
                            (int)(255 * (1 - ColorType) / 4 * alpha) / 255f,
                            (int)(((1 - ColorType) * 85 + ColorType * 255) * alpha) / 255f,
                            alpha));

                // Additive blending brightens what lies below, and the alpha-scaled colour makes
                // the ring fade out.
                Program.game.pSprite.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                // The origin at half the texture size centres the ring on pos, and FlareScal
                // scales it around that point.
                Program.game.pSprite.Draw(
                              Program.game.pTexFlare, pos,
                              null, color,
                              0.0f,
                              new Vector2(Flare_SIZE / 2, Flare_SIZE / 2),
                              FlareScal, SpriteEffects.None, 0);


                Program.game.pSprite.End();
            }
        }
    }

    /// <summary>
    /// Plays a video full screen and holds the alpha and wait values that other screens read.
    /// </summary>
    class DemoBase
    {
        private Video PlayName;
        private VideoPlayer PlayMode;

        private Texture2D move;

        public int alpha;

        //デモ表示
        public int DemoWait;

        public DemoBase()
        {
            // The player is created here, and MODE can replace it; NAME holds a video but PlayMove
            // only draws what the player holds.
            PlayMode = new VideoPlayer();

            DemoWait = 0;

            alpha = 40;
        }

        public void InitDemo()
        {
            DemoWait = 0;

            alpha = 40;

        }

        //プレパティ
        public Video NAME
        {
            set { PlayName = value; }
            get { return PlayName; }
        }
        public VideoPlayer MODE
        {
            set { PlayMode = value; }
            get { return PlayMode; }
        }

        //再生
        public void PlayMove(SpriteBatch Sprite, int windowX, int windowY)
        {
            //状態が停止でないなら
            if (PlayMode.State != MediaState.Stopped)
            {
                // The frame is only fetched while playing or paused; once stopped, the last
                // fetched frame stays in move and keeps being drawn.
                move = PlayMode.GetTexture();
            }

            // Before any frame has been fetched move is null and nothing is drawn; otherwise the
            // frame is stretched to the given window size.
            if (move != null)
            {
                Sprite.Begin();
                Sprite.Draw(
                    move,
                    new Rectangle(0, 0, windowX, windowY),
                    Color.White);

                Sprite.End();
            }
        }

    }

    /// <summary>
    /// Entry point; the game is kept in a static field because the other classes reach shared game
    /// state through Program.game.
    /// </summary>
    public static class Program
    {
        //準備
        public static Game1 game;

        //メイン
        public static void Main(string[] args)
        {
            // The game is disposed when Run returns, and the static field still refers to it
            // afterwards.
            using(game = new Game1())
            {
                game.Run();
            }
        }

    }

    /// <summary>
    /// Positions and counters for the game-over screen: two option positions in Select, matching
    /// bracket positions in Brace, and the cursor in NowPos.
    /// </summary>
    class GameOverBase
    {
        //透明度
        public int Alpha;

        //表現
        public int Wait_Count;

        //選択用の座標
        public Vector2 NowPos;
        public Vector2 TimeUp_pos;

        public Vector2[] Select;
        public Vector2[] Brace;
        
        public GameOverBase()
        {
            Alpha = 0;

            Wait_Count = 0;

            // Select and Brace are paired by index, so the cursor at Brace[0] marks the option at
            // Select[0].
            Select = new Vector2[]
	        {
                new Vector2(100,270),
                new Vector2(480,270),
	        };

            Brace = new Vector2[]
	        {
                new Vector2(90,250),
                new Vector2(430,250),
	        };

            // Game1.view must already hold a viewport here, because the constructor reads its
            // title-safe area.
            NowPos = Brace[0];

            // The time-up banner starts at the right edge of the safe area, from where it slides
            // in.
            TimeUp_pos = new Vector2(
                Game1.view.TitleSafeArea.Right,
                Game1.view.TitleSafeArea.Top);
        }

        /// <summary>
        /// Restores the same start values as the constructor so the screen can be reused without a
        /// new object.
        /// </summary>
        public void InitGameOver()
        {
            Alpha = 0;

            Wait_Count = 0;

           NowPos = Brace[0];

            TimeUp_pos = new Vector2(
                Game1.view.TitleSafeArea.Right,
                Game1.view.TitleSafeArea.Top);

        }
    }

    /// <summary>
    /// Counts the play time down and draws it as three whole-second digits and two fractional
    /// digits over a tiled panel.
    /// </summary>
    class Time
    {
        /// <summary>
        /// Remaining time in units of fElapsedTime; time() lowers it while activ is set and stops
        /// at 0.
        /// </summary>
        public float MainTime;

        int sec;
        int sec10;
        int sec100;
        int sec1_10;
        int sec1_100;

        /// <summary>
        /// These split the total seconds into hundreds, tens and units for display, while sec,
        /// sec10 and min split minutes and seconds.
        /// </summary>
        int n_sec;
        int n_sec10;
        int n_sec100;

        int min;

        public bool activ;

        public bool timeUP;

        Define def = new Define();

        Rect rect = new Rect();

        public Vector2 TimeUp_Pos;

        public int Wait_Count;

        //時間切れなった時のテーブル昇降表示音対応
        public bool sound;
        
        public Time()
        {
            MainTime = 0;

            sec = 0;
            sec10 = 0;
            sec100 = 0;
            sec1_10 = 0;
            sec1_100 = 0;

            n_sec = 0;
            n_sec10 = 0;
            n_sec100 = 0;

            min = 0;

            activ = false;

            timeUP = false;

            // The time-up position starts at x 920, at half the height of the safe area's bottom
            // edge.
            TimeUp_Pos = new Vector2(
                920,
                Game1.view.TitleSafeArea.Bottom / 2);

            Wait_Count = 0;
            sound = false;
        }

        public void Zer()
        {
            MainTime = 0;

            sec = 0;
            sec10 = 0;
            sec100 = 0;
            sec1_10 = 0;
            sec1_100 = 0;

            n_sec = 0;
            n_sec10 = 0;
            n_sec100 = 0;

            min = 0;

            activ = false;

            timeUP = false;
            sound = false;

            TimeUp_Pos = new Vector2(920, Game1.view.TitleSafeArea.Bottom / 2);
            
            Wait_Count = 0;
        }

        //時間
        public void time()
        {
            // With MainTime 125.37: min 2, sec 5 and sec10 0; the fractional part gives sec1_10 3
            // and sec1_100 7.
            min = (int)MainTime / 60;
            sec = (int)MainTime % 60;
            sec10 = sec / 10;
            sec %= 10;

            //少数点用
            int t = (int)(MainTime * 100);
            // Scaling by 100 and truncating keeps two decimals: 12537 gives 7 for hundredths, then
            // 1253 gives 3 for tenths.
            sec1_100 = t % 10;
            t /= 10;
            sec1_10 = t % 10;

            //逆算少数
            n_sec = (int)MainTime % 10;
            n_sec10 = (int)(MainTime / 10) % 10;
            n_sec100 = (int)MainTime / 100;

            if (activ)
            {
                MainTime -= Program.game.fElapsedTime;

                // Clamping to 0 and clearing activ stops the countdown once, and timeUP is left
                // set until Zer clears it.
                if (MainTime < 0)
                {
                    MainTime = 0;
                    activ = false;
                    timeUP = true;
                }

            }
        }

        public void timeRender()
        {
            // The panel starts at y 504 on the screen; the background tiles are drawn first so the
            // frame and digits lie above them.
            Vector2 Pos = new Vector2(0, 504);

            int x = (Game1.view.TitleSafeArea.Right + Game1.view.TitleSafeArea.Left)/def.BLOCK_CHIP + 1;
            int y = Game1.view.TitleSafeArea.Bottom + 3;

            int digitSet = 0;
            // Below half of TIME_MAX, digitSet shifts every digit index by 10 into the second set
            // of digit rectangles in timeRect.
            if (MainTime < def.TIME_MAX / 2) digitSet = 10;
            else digitSet = 0;

            Rectangle TimeRect = new Rectangle(0, 495, 485, 95);
            
            Program.game.pSprite.Begin();

            Rectangle TimeBackRect = new Rectangle(32, 0, 32, 32);

            // Background tiles fill a grid of x columns and y rows of BLOCK_CHIP size, starting at
            // the panel position.
            for (int i = 0; i < y; i++)
            {
                for (int j = 0; j < x; j++)
                {
                    Program.game.pSprite.Draw(
                        Program.game.pTexMap2,
                        new Vector2(Pos.X + j * def.BLOCK_CHIP, Pos.Y + i * def.BLOCK_CHIP),
                        TimeBackRect,
                        Color.White);

                }
            }

            // Draws the panel frame at (0, 504); the first digit then goes at (170, 524), and each
            // whole-second digit 40 further right.
            Program.game.pSprite.Draw(Program.game.pTexReady, Pos, TimeRect, Color.White);

            Pos = Pos + new Vector2(170, 20);
            Program.game.pSprite.Draw(
                Program.game.pTexReady, Pos,
                rect.timeRect[n_sec100 + digitSet],
                Color.Wheat,
                0.0f,
                new Vector2(0, 0),
                0.6f,
                SpriteEffects.None,
                0);

            Vector2 PosUp = new Vector2(40, 0);

            Pos += PosUp;
            Program.game.pSprite.Draw(
                Program.game.pTexReady, Pos,
                rect.timeRect[n_sec10 + digitSet],
                Color.Wheat,
                0.0f,
                new Vector2(0, 0),
                0.6f,
                SpriteEffects.None,
                0);

            Pos += PosUp;
            Program.game.pSprite.Draw(
                Program.game.pTexReady, Pos,
                rect.timeRect[n_sec + digitSet],
                Color.Wheat,
                0.0f,
                new Vector2(0, 0),
                0.6f,
                SpriteEffects.None,
                0);

            // The fractional digits sit 20 lower and are drawn at 0.36 scale instead of 0.6; the
            // last one is 25 right of the tenths.
            PosUp.Y += 20;

            Pos += PosUp;
            Program.game.pSprite.Draw(
                Program.game.pTexReady, Pos,
                rect.timeRect[sec1_10 + digitSet],
                Color.Wheat,
                0.0f,
                new Vector2(0, 0),
                0.36f,
                SpriteEffects.None,
                0);


            PosUp.Y = 0;
            PosUp.X = 25;

            Pos += PosUp;
            Program.game.pSprite.Draw(
                Program.game.pTexReady, Pos,
                rect.timeRect[sec1_100 + digitSet],
                Color.Wheat,
                0.0f,
                new Vector2(0, 0),
                0.36f,
                SpriteEffects.None,
                0);


            Program.game.pSprite.End();
        }
    }

    /// <summary>
    /// Draws a needle in a round panel that turns toward targetPos from the character's position in
    /// Program.game.MyPos.
    /// </summary>
    class Compass
    {
        public Vector2 targetPos;

        public float rot;

        //バー座標
        Vector2 pos = new Vector2(600, 504);
        
        public Compass()
        {
            targetPos = new Vector2();
            rot = 0;
        }
        public void Zer()
        {
            targetPos = Vector2.Zero;
            rot = 0;
        }

        private void Rot()
        {
            rot = 0;

            // Only X and Y of the character position are used, since the compass works in the
            // screen plane.
            Vector2 vec = targetPos - new Vector2(Program.game.MyPos.X, Program.game.MyPos.Y);
            vec.Normalize();

            // Atan2 measures the angle from the +X axis, and 1.571 is about a quarter turn (pi / 2
            // radians), added to the angle before the needle is drawn.
            rot= (float)Math.Atan2(vec.Y, vec.X);

            rot += 1.571f;
        }

        public void ConpasRender()
        {
            Rot();

            // The panel is a 95 by 95 rectangle and the needle a 20 by 70 rectangle of the same
            // texture.
            Rectangle backBarRect = new Rectangle(484,495,95,95);
            
            Rectangle BarRect = new Rectangle(580,520,20,70);

            Program.game.pSprite.Begin();

            Program.game.pSprite.Draw(
                Program.game.pTexReady, pos, backBarRect, Color.White);

            // The needle is drawn at the panel centre, 47.5 in from its corner, with the origin at
            // its own centre (10, 35), so it turns in place.
            Program.game.pSprite.Draw(
                Program.game.pTexReady, 
                pos + new Vector2(47.5f, 47.5f), 
                BarRect,
                Color.White,
                rot,
                new Vector2(10, 35),
                1.0f,
                SpriteEffects.None,
                0);

            Program.game.pSprite.End();
        }
    }

    /// <summary>
    /// Wraps an XACT engine, sound bank and wave bank, with a Play that fetches a fresh cue and
    /// starts it and a Stop that stops the last fetched cue.
    /// </summary>
    public class _Sound
    {
        AudioEngine engine;
        SoundBank soundBank;
        WaveBank waveBank;

        public bool MagnetSount;

        //曲管理
        Cue Title_Bgm;
        Cue Main_Bgm;
        Cue GameClear_Bgm;
        Cue GameOver_Bgm;

        //サウンド
        Cue Decision;
        Cue StageClear;
        Cue DoorOpen;
        Cue DoorClose;
        Cue Magnet;
        Cue TimeUp;

        //セルの名の入力
        String TitleBgmName = "titleBGM";
        String MainBgmName = "mainBGM";

        String GameClearBgmName = "gameclear";
        String GameOverBgmName = "gameover";

        String DecisionName = "decision";
        String StageClearName = "stageclear";
        String DoorOpenName = "dooropen";
        String DoorCloseName = "doorclose";
        String MagnetName = "Magnet";

        String TimeUpName = "TimeUp";

        //コンストラクタ
        public _Sound()
        {
            MagnetSount = false;
        }

        //初期化
        public void InitSound()
        {
            // The three files are loaded from paths relative to the working directory; this must
            // run before any Play or Stop method.
            engine = new AudioEngine("Content\\sound\\sound.xgs");
            soundBank = new SoundBank(engine, "Content\\sound\\Sound Bank.xsb");
            
            //Wave Bank
            waveBank = new WaveBank(engine, "Content\\sound\\Wave Bank.xwb");

            // Fetching cues here gives most Stop methods a cue object to call on before the first
            // matching Play.
            Title_Bgm = soundBank.GetCue(TitleBgmName);
            Main_Bgm = soundBank.GetCue(MainBgmName);
            GameClear_Bgm = soundBank.GetCue(GameClearBgmName);
            GameOver_Bgm = soundBank.GetCue(GameOverBgmName);
            StageClear = soundBank.GetCue(StageClearName);
            DoorOpen = soundBank.GetCue(DoorOpenName);
            DoorClose = soundBank.GetCue(DoorCloseName);
            Magnet = soundBank.GetCue(MagnetName);

            TimeUp = soundBank.GetCue(TimeUpName);
        }

        //Bgm
        //タイトル
        public void TitleBgm_Play()
        {
            // Each play takes a new cue from the bank, so the sound can start again after an
            // earlier cue has played through; the earlier cue object is no longer kept.
            Title_Bgm = soundBank.GetCue(TitleBgmName);
            Title_Bgm.Play();
        }
        /// <summary>
        /// AsAuthored stops the cue as it was set up in the sound project, such as with its fade,
        /// rather than cutting it off at once.
        /// </summary>
        public void TitleBgm_Stop()
        {
            Title_Bgm.Stop(AudioStopOptions.AsAuthored);
        }

        //メイン
        public void MainBgm_Play()
        {
            Main_Bgm = soundBank.GetCue(MainBgmName);
            Main_Bgm.Play();
        }
        public void MainBgm_Stop()
        {
            Main_Bgm.Stop(AudioStopOptions.AsAuthored);
        }

        //ゲームクリア
        public void GameClearBgm_Play()
        {
            GameClear_Bgm = soundBank.GetCue(GameClearBgmName);
            GameClear_Bgm.Play();
        }
        public void GameClearBgm_Stop()
        {
            GameClear_Bgm.Stop(AudioStopOptions.AsAuthored);
        }

        //ゲームオーバー
        public void GameOverBgm_Play()
        {
            GameOver_Bgm = soundBank.GetCue(GameOverBgmName);
            GameOver_Bgm.Play();
        }
        public void GameOverBgm_Stop()
        {
            GameOver_Bgm.Stop(AudioStopOptions.AsAuthored);
        }

        //サウンド
        //決定音
        public void Decision_Play()
        {
            Decision = soundBank.GetCue(DecisionName);
            Decision.Play();
            
        }
        public void Decision_Stop()
        {
            Decision.Stop(AudioStopOptions.AsAuthored);
        }

        //ステージクリア
        public void StageClear_Play()
        {
            StageClear = soundBank.GetCue(StageClearName);
            StageClear.Play();
        }
        
        public void StageClear_Stop()
        {
            // The IsPlaying check means a cue that has finished or never started is left alone.
            if (StageClear.IsPlaying)
            {
                StageClear.Stop(AudioStopOptions.AsAuthored);
            }
        }

        //鉄扉音
        public void DoorOpen_Play()
        {
            DoorOpen = soundBank.GetCue(DoorOpenName);
            DoorOpen.Play();
        }
        public void DoorOpen_Stop()
        {
            if (DoorOpen.IsPlaying)
            {
                DoorOpen.Stop(AudioStopOptions.AsAuthored);
            }
        }

        public void DoorClose_Play()
        {
            DoorClose = soundBank.GetCue(DoorCloseName);
            DoorClose.Play();
        }

        public void DoorClose_Stop()
        {
            if (DoorClose.IsPlaying)
            {
                DoorClose.Stop(AudioStopOptions.AsAuthored);
            }
        }

        //Magnetサウンド地隣接用
        public void Magnet_Play()
        {
            // A new cue is fetched only to play, so Magnet_Stop stops the one playing. The
            // MagnetSount flag stays set here, so it must be cleared elsewhere before the sound
            // can play again.
            if (!Magnet.IsPlaying && MagnetSount == false)
            {
                Magnet = soundBank.GetCue(MagnetName);
                Magnet.Play();
                MagnetSount = true;
            }
            else
            {
                MagnetSount = true;
            }
            
        }
        /// <summary>
        /// Only stops the cue; MagnetSount stays as it is.
        /// </summary>
        public void Magnet_Stop()
        {
            if (Magnet.IsPlaying)
            {
                Magnet.Stop(AudioStopOptions.AsAuthored);
            }
        }

        //タイムアップ
        public void TimeUp_Play()
        {
            TimeUp = soundBank.GetCue(TimeUpName);
            TimeUp.Play();
        }

        public void TimeUp_Stop()
        {
            if (TimeUp.IsPlaying)
            {
                TimeUp.Stop(AudioStopOptions.AsAuthored);
            }
        }
    }
}
