/*
 * Runs the game as a state machine on ModeTipe. Update stores the frame's seconds and hands the
 * keyboard to GameMain, which dispatches to the title, the idle demo, stage play, the time-up
 * banner, the game-over menu or the clear screen; Draw renders by the same mode. LoadContent loads
 * textures, the stage lines and the demo frames from the Content folder beside the executable.
 * StageLoad only stores lines, and StageInit builds blocks, start and goal from them while
 * resetting player, clock, compass, game-over state and music. The previous frame's keys are kept
 * so that a press counts once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Magnet_XNA_
{
    public class Game1 : Game
    {
        /// <summary>
        /// Every value has a branch in GameMain; Draw shows the movie for Demo and, for every mode
        /// but Title and Demo, draws the stage under the overlays.
        /// </summary>
        public enum gamemode
        {
            Title,
            MainGame,
            TimeUp,
            GameOver,
            StageClear,
            Demo,
        }

        GraphicsDeviceManager graphics;

        //画面
        public static Viewport view;

        public SpriteBatch pSprite;

        //テクスチャ
        public Texture2D pTexMap2;
        public Texture2D pTexReady;
        public Texture2D pTexFlare;

        //1フレームの秒数
        public float fElapsedTime;

        //スクロール (世界座標 - 画面座標)
        public Vector3 move;

        //自機の世界座標
        public Vector3 MyPos;

        public gamemode ModeTipe;

        Define def = new Define();

        //Contentフォルダ
        string dir = Path.Combine(AppContext.BaseDirectory, "Content");

        //ステージ
        string[] map;
        /// <summary>
        /// Blocks are reused by index across stages: StageInit fills entries from the start and
        /// appends only when a map needs more than the list holds.
        /// </summary>
        internal List<MagnetBlock> block = new List<MagnetBlock>();
        internal MyChar my = new MyChar();
        /// <summary>
        /// Set from chips 6 and 7; with several, the last in scan order wins, and with none the
        /// previous stage's value stays.
        /// </summary>
        Vector3 StartPos;
        internal Vector3 GoalPos;

        internal Time time;
        internal Compass compass = new Compass();
        internal GameOverBase over;
        internal _Sound sound = new _Sound();
        internal DemoBase demo;

        //前のフレームのキー
        KeyboardState oldKey;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = def.SCREEN_X;
            graphics.PreferredBackBufferHeight = def.SCREEN_Y;

            ModeTipe = gamemode.Title;
        }

        protected override void LoadContent()
        {
            view = GraphicsDevice.Viewport;

            pSprite = new SpriteBatch(GraphicsDevice);

            pTexMap2 = Texture2D.FromFile(GraphicsDevice, Path.Combine(dir, "map2.png"));
            pTexReady = Texture2D.FromFile(GraphicsDevice, Path.Combine(dir, "ready.png"));
            pTexFlare = Texture2D.FromFile(GraphicsDevice, Path.Combine(dir, "flare.png"));

            time = new Time();
            over = new GameOverBase();

            StageLoad(File.ReadAllLines(Path.Combine(dir, "stage.txt")));

            sound.InitSound();
            sound.TitleBgm_Play();

            demo = new DemoBase();
            demo.NAME = new Video(new Texture2D[]
                {
                    Texture2D.FromFile(GraphicsDevice, Path.Combine(dir, "demo0.png")),
                    Texture2D.FromFile(GraphicsDevice, Path.Combine(dir, "demo1.png")),
                    Texture2D.FromFile(GraphicsDevice, Path.Combine(dir, "demo2.png")),
                },
                TimeSpan.FromSeconds(9));
        }

        //ステージ読み込み
        internal void StageLoad(string[] lines)
        {
            // Stored as given; StageInit reads it again on each start and retry, so a retry
            // rebuilds the same stage.
            map = lines;
        }

        //ステージ開始
        internal void StageInit()
        {
            // Blocks placed so far, which is also the index of the next list entry to reuse.
            int n = 0;

            foreach (MagnetBlock b in block)
            {
                b.Zer();
            }

            for (int y = 0; y < map.Length; y++)
            {
                for (int x = 0; x < map[y].Length; x++)
                {
                    //チップ番号 0-9, A-H (10-17)
                    int chip = "0123456789ABCDEFGH".IndexOf(map[y][x]);
                    // Chip centre: column 2 of row 3 gives (2*32+16, 3*32+16) = (80, 112).
                    Vector3 p = new Vector3(
                        x * def.BLOCK_CHIP + def.BLOCK_CHIP / 2,
                        y * def.BLOCK_CHIP + def.BLOCK_CHIP / 2, 0);

                    // A character outside the chip set gives -1 from IndexOf and, like chips 0 and
                    // 8, falls through every branch, leaving empty space.
                    if (chip == 6)
                    {
                        StartPos = p;
                    }
                    else if (chip == 7)
                    {
                        GoalPos = p;
                    }
                    else if (chip > 0 && chip != 8)
                    {
                        if (n == block.Count)
                        {
                            block.Add(new MagnetBlock());
                        }
                        MagnetBlock b = block[n++];

                        b.World_Pos = p;
                        // The raw chip stays in type; pol below maps 1-3 to 0-2, 4 and 5 to 0 and
                        // 1, and 9-17 to 0, 1, 2 in threes, so chip 13 gives (13-9)/3 = 1.
                        b.type = chip;
                        //1-5: N, S, Normal, N球, S球  9-17: N, S, Normalの三つずつ
                        b.pol = chip < 9 ? (chip - 1) % 3 : (chip - 9) / 3;
                        b.sphere = chip == 4 || chip == 5;
                        b.DynamicChip = chip >= 9;
                        b.active = true;
                        b.MakeFlare();
                    }
                }
            }

            // Player reset to the start, then the scroll puts it at screen centre: a start at (16,
            // 16) gives move (-384, -284, 0).
            my.Zer();
            my.World_Pos = StartPos;
            MyPos = StartPos;
            move = MyPos - new Vector3(def.SCREEN_X / 2, def.SCREEN_Y / 2, 0);

            // Zer runs before the limit is set, so every start and retry begins with TIME_MAX
            // seconds and a running clock.
            time.Zer();
            time.MainTime = def.TIME_MAX;
            time.activ = true;

            compass.Zer();
            compass.targetPos = new Vector2(GoalPos.X, GoalPos.Y);

            over.InitGameOver();

            sound.DoorClose_Play();
            sound.MainBgm_Play();

            ModeTipe = gamemode.MainGame;
        }

        //タイトルへ
        void ToTitle()
        {
            sound.TitleBgm_Play();

            ModeTipe = gamemode.Title;
        }

        protected override void Update(GameTime gameTime)
        {
            fElapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // All frame logic goes through GameMain with the key state as an argument, so it can
            // be run with chosen keys.
            GameMain(Keyboard.GetState());

            base.Update(gameTime);
        }

        //1フレームの処理
        internal void GameMain(KeyboardState key)
        {
            if (key.IsKeyDown(Keys.Escape))
            {
                Exit();
            }

            switch (ModeTipe)
            {
                case gamemode.Title:
                    if (Push(key, Keys.Enter))
                    {
                        sound.Decision_Play();
                        sound.TitleBgm_Stop();
                        StageInit();
                    }
                    else if (key.GetPressedKeyCount() == 0)
                    {
                        //何も押されていなければデモを待つ
                        demo.DemoWait++;
                        // DemoWait counts keyless frames; the demo starts on the 301st in a row,
                        // about five seconds at 60 frames a second, and any other key resets it.
                        if (demo.DemoWait > 300)
                        {
                            sound.TitleBgm_Stop();
                            demo.MODE.Play(demo.NAME);
                            ModeTipe = gamemode.Demo;
                        }
                    }
                    else
                    {
                        demo.DemoWait = 0;
                    }
                    break;
                case gamemode.Demo:
                    //キーか終わりでタイトルに戻る
                    if (key.GetPressedKeyCount() > 0 || demo.MODE.State == MediaState.Stopped)
                    {
                        demo.MODE.Stop();
                        demo.InitDemo();
                        ToTitle();
                    }
                    break;
                case gamemode.MainGame:
                    MainGame(key);
                    break;
                case gamemode.TimeUp:
                    TimeUp();
                    break;
                case gamemode.GameOver:
                    GameOver(key);
                    break;
                case gamemode.StageClear:
                    if (Push(key, Keys.Enter))
                    {
                        sound.Decision_Play();
                        sound.GameClearBgm_Stop();
                        ToTitle();
                    }
                    break;
            }

            // Saved at the end of every frame whatever the mode, so Push compares with the
            // previous frame even across a mode change; Enter held on the clear screen leaves it
            // once and does not also start a stage.
            oldKey = key;
        }

        //押した瞬間か
        bool Push(KeyboardState key, Keys k)
        {
            // True only on the first frame a key is down; holding it returns false after that.
            return key.IsKeyDown(k) && oldKey.IsKeyUp(k);
        }

        //メインゲーム
        void MainGame(KeyboardState key)
        {
            // Checked in this order each frame, so with several held C wins over X and X over Z.
            if (key.IsKeyDown(Keys.Z)) my.POLARITY = (int)ObjectPos.polarity.N;
            if (key.IsKeyDown(Keys.X)) my.POLARITY = (int)ObjectPos.polarity.S;
            if (key.IsKeyDown(Keys.C)) my.POLARITY = (int)ObjectPos.polarity.Normal;

            //磁場にいるか
            bool field = false;

            // Each block's DynamicUpdate runs before its MagnetPower, which gets the player by
            // ref; the player moves only after the whole loop.
            foreach (MagnetBlock b in block)
            {
                b.DynamicUpdate();
                b.MagnetPower(ref my);

                if (b.active && b.vec != Vector3.Zero)
                {
                    field = true;
                }
            }

            if (field)
            {
                sound.Magnet_Play();
            }
            else
            {
                sound.MagnetSount = false;
            }

            // Order matters: the player moves after all forces, the scroll follows the new
            // position, and only then do blocks run Update.
            my.Update();
            MyPos = my.World_Pos;
            move = MyPos - new Vector3(def.SCREEN_X / 2, def.SCREEN_Y / 2, 0);

            foreach (MagnetBlock b in block)
            {
                b.Update();
            }

            time.time();

            // Time-up is tested first, so reaching the goal on the frame the clock runs out still
            // counts as time up; the goal counts within one chip (32 px) of its centre.
            if (time.timeUP)
            {
                sound.MainBgm_Stop();
                sound.Magnet_Stop();
                ModeTipe = gamemode.TimeUp;
            }
            else if (Vector3.Distance(MyPos, GoalPos) < def.BLOCK_CHIP)
            {
                sound.MainBgm_Stop();
                sound.Magnet_Stop();
                sound.DoorOpen_Play();
                sound.StageClear_Play();
                sound.GameClearBgm_Play();
                ModeTipe = gamemode.StageClear;
            }
        }

        //時間切れの表示が入ってくる
        void TimeUp()
        {
            if (!time.sound)
            {
                sound.TimeUp_Play();
                time.sound = true;
            }

            // The banner slides left 10 px a frame and stops at 200 or less; from 500 that takes
            // 30 frames.
            if (time.TimeUp_Pos.X > 200)
            {
                time.TimeUp_Pos.X -= 10;
            }

            time.Wait_Count++;
            if (time.Wait_Count > 120)
            {
                sound.GameOverBgm_Play();
                ModeTipe = gamemode.GameOver;
            }
        }

        //ゲームオーバー
        void GameOver(KeyboardState key)
        {
            // The fade grows 4 a frame until at least 160, so from 0 it takes 40 frames.
            if (over.Alpha < 160)
            {
                over.Alpha += 4;
            }
            if (over.TimeUp_pos.X > 200)
            {
                over.TimeUp_pos.X -= 10;
            }

            //表示が終わるまでキーは効かない
            if (over.Wait_Count < 60)
            {
                // Early frames only count up and return, so keys do nothing until Wait_Count
                // reaches 60; GameMain still saves oldKey meanwhile.
                over.Wait_Count++;
                return;
            }

            if (Push(key, Keys.Left)) over.NowPos = over.Brace[0];
            if (Push(key, Keys.Right)) over.NowPos = over.Brace[1];

            if (Push(key, Keys.Enter))
            {
                sound.Decision_Play();
                sound.GameOverBgm_Stop();
                sound.TimeUp_Stop();

                // The brace at the first slot means retry, rebuilding the stage; anywhere else
                // returns to the title.
                if (over.NowPos == over.Brace[0])
                {
                    StageInit();
                }
                else
                {
                    ToTitle();
                }
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            Rect rect = new Rect();

            // The movie replaces the stage in Demo; the title has neither, and other modes draw
            // the stage before the overlays below.
            if (ModeTipe == gamemode.Demo)
            {
                demo.PlayMove(pSprite, view.Width, view.Height);
            }
            else if (ModeTipe != gamemode.Title)
            {
                StageRender();
            }

            pSprite.Begin();
            switch (ModeTipe)
            {
                case gamemode.Title:
                    pSprite.Draw(pTexReady, new Vector2(140, 200), rect.titleRect, Color.White);
                    break;
                case gamemode.TimeUp:
                    pSprite.Draw(pTexReady, time.TimeUp_Pos, rect.timeUpRect, Color.White);
                    break;
                case gamemode.GameOver:
                    // The cover chip is stretched over the whole viewport and tinted black with
                    // over.Alpha as alpha, darkening the stage as the fade grows.
                    pSprite.Draw(pTexReady, view.Bounds, rect.coverRect, new Color(0, 0, 0, over.Alpha));
                    pSprite.Draw(pTexReady, over.TimeUp_pos, rect.timeUpRect, Color.White);
                    pSprite.Draw(pTexReady, over.Select[0], rect.selectRect[0], Color.White);
                    pSprite.Draw(pTexReady, over.Select[1], rect.selectRect[1], Color.White);
                    pSprite.Draw(pTexReady, over.NowPos, rect.braceRect, Color.White);
                    break;
                case gamemode.StageClear:
                    pSprite.Draw(pTexReady, new Vector2(150, 150), rect.clearRect, Color.White);
                    break;
            }
            pSprite.End();

            base.Draw(gameTime);
        }

        //ステージ描画
        void StageRender()
        {
            Rect rect = new Rect();

            foreach (MagnetBlock b in block)
            {
                b.Render();
            }

            pSprite.Begin();
            // Minus the scroll and 16 px, so the 32x32 goal chip is centred on GoalPos.
            pSprite.Draw(pTexMap2,
                new Vector2(GoalPos.X - move.X - 16, GoalPos.Y - move.Y - 16),
                rect.goalRect,
                Color.White);
            pSprite.End();

            my.Render();

            time.timeRender();
            compass.ConpasRender();
        }
    }
}
