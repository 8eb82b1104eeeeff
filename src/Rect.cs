/*
 * Source rectangles into the two sprite sheets, rebuilt on each construction: map chips are 32 px
 * cells with N, S and Normal rows at y 32, 64 and 96, the player's three poles sit at x 64-128 on
 * the top row, and the digits are two rows of ten 50x80 cells.
 */
using Microsoft.Xna.Framework;

namespace Magnet_XNA_
{
    //スプライトの矩形
    class Rect
    {
        //pTexMap2のチップ
        public Rectangle[] matRect = { new Rectangle(0, 0, 32, 32) };
        public Rectangle[] mapRect_N = new Rectangle[4];
        public Rectangle[] mapRect_S = new Rectangle[4];
        public Rectangle[] mapRect_N_Sphere = { new Rectangle(128, 32, 32, 32) };
        public Rectangle[] mapRect_S_Sphere = { new Rectangle(128, 64, 32, 32) };
        public Rectangle[] mapRect_Norm = new Rectangle[5];

        //自機 (N, S, Normal) とゴール
        public Rectangle[] myRect = new Rectangle[3];
        public Rectangle goalRect = new Rectangle(160, 0, 32, 32);

        //pTexReadyの数字 (二組)
        public Rectangle[] timeRect = new Rectangle[20];

        //pTexReadyの画面 (タイトル, 時間切れ, クリア, リトライ・タイトルの選択, 括弧, 暗幕)
        public Rectangle titleRect = new Rectangle(500, 0, 520, 160);
        public Rectangle timeUpRect = new Rectangle(0, 160, 400, 100);
        public Rectangle clearRect = new Rectangle(400, 160, 500, 100);
        public Rectangle[] selectRect = { new Rectangle(0, 260, 240, 60), new Rectangle(240, 260, 240, 60) };
        public Rectangle braceRect = new Rectangle(480, 260, 320, 100);
        public Rectangle coverRect = new Rectangle(800, 260, 32, 32);

        public Rect()
        {
            // One loop fills all three lists: five Normal cells, four each for N and S, three for
            // the player.
            for (int i = 0; i < 5; i++)
            {
                if (i < 4)
                {
                    mapRect_N[i] = new Rectangle(i * 32, 32, 32, 32);
                    mapRect_S[i] = new Rectangle(i * 32, 64, 32, 32);
                }
                if (i < 3)
                {
                    myRect[i] = new Rectangle(64 + i * 32, 0, 32, 32);
                }
                mapRect_Norm[i] = new Rectangle(i * 32, 96, 32, 32);
            }

            for (int i = 0; i < 20; i++)
            {
                // i % 10 picks the column and i / 10 the row: i = 13 gives (150, 80).
                timeRect[i] = new Rectangle(i % 10 * 50, i / 10 * 80, 50, 80);
            }
        }
    }
}
