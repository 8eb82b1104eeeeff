/*
 * Game-wide constants held as instance fields, so reading one takes a new Define.
 */
namespace Magnet_XNA_
{
    //定数
    class Define
    {
        //チップの大きさ
        public int BLOCK_CHIP = 32;

        //画面の大きさ
        public int SCREEN_X = 800;
        public int SCREEN_Y = 600;

        //制限時間(秒)
        public int TIME_MAX = 120;

        //自機の摩擦
        public float FRICTION = 0.95f;
    }
}
