/*
 * Lets the player aim and fire from a tower: assigning Tower hands player control to that tower
 * and moves the camera onto it. While the left button is held, HandleInput charges a shot power
 * each frame and plays a looping charge sound whose pitch rises with the power. On release it
 * fires along the camera's weapon direction. Mouse rotation turns the camera and then the tower's
 * weapon, and movement input is ignored. The power, its limits and the charge sound persist across
 * frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using AotPC.Graphics.Cameras;
using AotPC.Buildings;
using AotPC.TerrainGeneration;
using AotPC.SoundManagement;
using AotPC.Scenes;

namespace AotPC.InputManagement.InputProfiles
{
    /// <summary>
    /// 戦車カメラを動かすようにするための、キーボード、およびマウスの入力
    /// です。
    /// </summary>
    public class TowerCameraInputProfile
        : InputProfile
    {
        /// <summary>終点の位置の大きさ</summary>
        private float minPower = 2.5f;
        /// <summary>終点の位置の大きさ</summary>
        private float maxPower = 4.0f;
        /// <summary>終点の位置の大きさ</summary>
        private float power = 2.5f;
        /// <summary>砲撃音</summary>
        private SoundEffectInstance cannonSound;

        /// <summary>
        /// Setting a tower toggles control off on the previous one and on for the new one, so only
        /// the assigned tower is player-controlled. The camera is then placed at the terrain
        /// altitude under the tower plus the tower's camera offset.
        /// </summary>
        public Tower Tower
        {
            get { return tower; }
            set 
            {
                if (tower != null)
                {
                    ((TowerL)tower.BuildingLogic).TogglePlayerControl();
                }
                tower = value;
                ((TowerL)tower.BuildingLogic).TogglePlayerControl();
                // カメラをタワーの位置に移動させる
                Vector2 towerPosition = tower.BuildingLogic.getPosition();
                float height = tower.TowerCameraOffset;    // 地形の高さの半分くらいの高さになるように。
                Camera.Position = new Vector3(towerPosition.X, map.GetAltitude(towerPosition) + height, towerPosition.Y);
                ((TowerCamera)Camera).OffsetVector = tower.TowerCameraOffsetVector;
                Camera.UpdateCamera();
            }
        }
        private Tower tower;
        private Terrain map;

        /// <summary>
        /// 新しい入力プロファイルを作成します。
        /// </summary>
        public TowerCameraInputProfile(Terrain map, TowerCamera camera)
            : base(camera)
        {
            this.map = map;
            // Takes the first sound registered under "Cannon" and keeps one instance, so pause and
            // resume act on the same playback across frames.
            cannonSound = GameplayScene.sfxLibrary.GetSounds("Cannon")[0].CreateInstance();
        }

        public float MinPower
        {
            get { return minPower; }
        }
        public float MaxPower
        {
            get { return maxPower; }
        }
        public float Power
        {
            get { return power; }
        }

        /// <summary>
        /// 戦車が撃つ方向を操作できるようにします。
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input, Terrain map)
        {
            // 塔が生きている場合は射撃を可能にする。
            if (tower != null && tower.BuildingLogic.isAlive())
            {
                // 発射方向
                Vector3 direction;
                // A release is detected as "pressed in the previous frame, released in the current
                // one", so a shot fires on the first frame after letting go.
                MouseState previousInput = input.PreviousMouseState;
                if (previousInput.LeftButton == ButtonState.Pressed)    // ボタンを押してる狀態であり
                {
                    if (input.CurrentMouseState.LeftButton != ButtonState.Released)//継続して押している場合の処理
                    {
                        
                        //終点の位置の大きさを設定する。
                        //ボタン長押しでだんだんと大きくなっていく
                        
                        power += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0f;
                        // Power grows by one per second held: after 1 s it is 3.5, giving a pitch
                        // of 0.66 × 1.0 = 0.66, and the pitch reaches its cap of 1 near a power of
                        // 4.02. Power is not clamped while charging, only on release.
                        cannonSound.Pitch = MathHelper.Clamp(0.66f * (Power - MinPower), 0, 1.0f);

                        // 装填の効果音を出す。
                        switch (cannonSound.State)
                        {
                            case SoundState.Stopped: // 装填の音がなってない場合。
                                cannonSound.IsLooped = true;
                                cannonSound.Volume = 0.2f;
                                SoundManager.PlaySoundEffectInstance(cannonSound);
                                break;
                            // A paused instance from an earlier charge is resumed, keeping the
                            // loop setting from its first play instead of restarting.
                            default: // 最大にならずにボタンを離した場合。
                                cannonSound.Resume();
                                break;
                        }
                    }
                    else//押して離した時の処理
                    {
                        //終点の位置の大きさを調整
                        power = MathHelper.Clamp(power, minPower, maxPower);
                        
                        //砲丸の発射方向を決める
                        direction = Vector3.Normalize((Camera as TowerCamera).WeaponDirection);
                        //武器を撃つ
                        tower.FireWeapon(direction, power);      // カメラが目線の方向の正規化ベクトルを作る。

                        power = minPower;           //発射したのでゲージを０に戻す。

                        // 発射する時に再生されるのは別の音なので、継続状態(Playing)なら　一時停止してしまう。
                        if (cannonSound.State == SoundState.Playing)
                        {
                            cannonSound.Pause();
                        }
                    }
                }
            }
            // The firing branch above is skipped for dead towers, so without this check a tower
            // dying mid-charge would leave the looping sound playing.
            if (tower != null && !tower.BuildingLogic.isAlive() && cannonSound.State == SoundState.Playing)
            {
                cannonSound.Pause();
            }
            base.HandleInput(gameTime, input, map);
        }

        /// <summary>
        /// カメラを回転させます。
        /// </summary>
        public override void RotateCamera(float amount, InputState input)
        {
            // The camera is rotated before the weapon, so the weapon copies the yaw and pitch
            // produced by this frame's mouse movement.
            Camera.RotateCamera(amount,input.CurrentMouseState,input.PreviousMouseState);
            //武器を回転させる
            if (tower != null)
            {
                Tower.RotateWeapon(amount, Camera.Yaw, Camera.Pitch);
            }
        }

        public override void MoveCamera(float amount, InputState input)
        {
            // 戦車はカメラで動かないので何もしない。
        }
    }
}
