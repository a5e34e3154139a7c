/*
 * Runs one play session from CompositionTarget.Rendering: each frame GameLoop advances a Start,
 * Gaming and GameOver state machine and refreshes the score and clock text. While Gaming, Update
 * spawns ufos, moves Reisen, ufos and effects, scores hits and may end the game. Check then queues
 * off-screen ufos and ends the game when time runs out, and RemoveObjects takes queued sprites off
 * the canvases. Models stay in lists here while their user controls sit on four canvases. Sixty
 * frames into GameOver, the loop unhooks itself, stores any new best score and navigates to the
 * GameOver screen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Windows.Resources;
using System.Reflection;
using TohoTewireisen.Model.Characters;
using TohoTewireisen.Model.Effect;
using TohoTewireisen.Sprite.Effects;
using System.IO;
using System.Xml.Linq;
using TohoTewireisen.Model;
using GameHelper;
using GameHelper.Collisions;

namespace TohoTewireisen
{
    public partial class GameScreen : UserControl
    {
        /// <summary>
        /// Counts Gaming frames and picks which timeCount step is subtracted next.
        /// </summary>
        private ulong frame = 0;
        /// <summary>
        /// Set in the constructor, so it refers to the most recently built screen; RemoveObjects
        /// reaches the effect canvas through it.
        /// </summary>
        private static GameScreen instance;

        // ゲームの状態
        private enum Status
        {
            Start,      // 開始
            Gaming,     // ゲームプレイ中
            GameOver,   // ゲームオーバー
        }

        private Random random = new Random();

		private Status status;  //ゲームの状態
		/// <summary>
		/// Counts frames spent in the current state. ToBeStart, ToBeGaming and ToBeGameOver reset
		/// it to 0, so both Start and GameOver can wait 60 frames.
		/// </summary>
		private int substatus;  //ゲーム状態の切り替え時の流れを管理する

        // タイムの減少量 - 難易度を変更する
        private static int[] timeCount = { 1, 2, 1, 2, 2, 2 }; 
        // 制限時間
        private int time = 12000;
        // UFOが飛び出す頻度の調整に使用する
        private static int[] levelTable = { 3000, 6000, 9000, 12000 };
        // UFOのレア度
        private static int[] appearance = { 40, 50, 70, 90 };

        // クリックした座標
        public Point ClickPoint;
        /// <summary>
        /// 直前のフレームでのクリックの状態
        /// </summary>
        public bool LastClicked;

        /// <summary>
        /// 現在のフレームでのクリックの状態
        /// </summary>
        public bool Clicked;

        // スコア
        public int score = 0;
        Point LastMousePosition = new Point(0, 0);  //直前のマウスの位置
        Point CurrentMousePosition = new Point(0, 0);   //現在のマウスの位置

        public List<ForeGround> InstancesForeground = new List<ForeGround>();           // 前景のオブジェクト一覧
        public List<BaseObject> InstancesBackGround = new List<BaseObject>();           // 背景のオブジェクト一覧

        // エフェクトリスト
        public List<Effect> InstancesEffect = new List<Effect>();
        public List<Effect> InstancesEffect2Del = new List<Effect>();

        // ufo
        public List<ufo> InstancesUfo = new List<ufo>();
        public List<ufo> InstancesUfo2Del = new List<ufo>();

        // クラスのインスタンス
        public static GameScreen Instance
        {
            get { return instance; }
        }

        // 鈴仙
        public Reisen Reisen;

        // an instance of a keyhander
        public static KeyHandler keyHandler;    // キーの押下状態を監視

        /// <summary>
        /// These streams are read from embedded resources in UserControl_Loaded and are rewound and
        /// reused by Play, so they stay null until the control has loaded.
        /// </summary>
        Stream SoundItai;
        Stream SoundBosu;
        Stream SoundJump;

        /// <summary>
        /// Subscribing to Rendering starts GameLoop on the next frame, even before the screen is
        /// navigated to; the Start state then builds Reisen on its first frame.
        /// </summary>
        public GameScreen(FrameworkElement parent)
        {
            InitializeComponent();

            // keyHandler is static, so building a new screen replaces the handler for every reader
            // of GameScreen.keyHandler.
            keyHandler = new KeyHandler(parent);
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
            instance = this;
			StartStage();
        }

        private void InitializeReisen()
        {
            // Reisen starts at (620, 240) with the shared key handler. Her sprite is built from
            // the model and put on the character canvas, and then the start storyboard plays.
            Reisen = new Model.Characters.Reisen();
            Reisen.keyHandler = keyHandler;
            Reisen.position.X = 620;
            Reisen.position.Y = 240;

            {
                TohoTewireisen.Sprite.Characters.Reisen usercontrol = new TohoTewireisen.Sprite.Characters.Reisen(Reisen);
                AddCharacter(usercontrol);
            }

            StartStoryBoard.Begin();
        }

        private void UnInitializeReisen()
        {
            // The guard means that calling this with no Reisen, or calling it twice, does nothing.
            if (Reisen != null)
            {
                RemoveCharacter(Reisen.usercontrol);
                Reisen = null;
            }
        }
        private void StartStage()
        {
            ToBeStart();
		}
		private void ToBeStart()
		{
			substatus = 0;
			status = Status.Start;
		}
		private void ToBeGaming()
		{
			substatus = 0;
			status = Status.Gaming;
		}
		private void ToBeGameOver()
		{
			substatus = 0;
			status = Status.GameOver;
		}

        /// <summary>
        /// Called once per rendered frame, so game speed follows the display's frame rate.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            GameLoop();
        }

        private void Update()
        {
            // level is the first index whose bound is not below time. With the clock at 12000 it
            // is 3, at 7000 it is 2, and at 2500 it is 0. So the level drops as time runs out, and
            // appearance[level] falls from 90 to 40, making ufos more frequent. A time above 12000
            // finds no bound and keeps level 0.
            int level = 0;
            for (int i = 0; i < levelTable.Length; ++i)
            {
                if (time <= levelTable[i])
                {
                    level = i;
                    break;
                }
            }

            // フィールドにufoが登場するか
            for (int i = 0; i < 10; ++i)
            {
                // Each of ten rows, 48 pixels high, gets a 1 in appearance[level] chance per
                // frame. A new ufo starts 30 pixels left of the screen at a random height within
                // its row; row 2, for example, gives Y from 96 to 143.
                if (random.Next(appearance[level]) == 0)
                {
                    ufo model = new ufo();
                    model.position.X = -30;
                    model.position.Y = random.Next(48) + 48 * i;

                    // UFOが正面に進むか飛行機かを分ける
                    if (level == levelTable.Length - 1)
                    {
                        // Ufos fly straight only at level 3, while time is above 9000; otherwise
                        // the angle is uniform between -π/6 and π/6 radians.
                        model.radian = 0;
                    }
                    else
                    {
                        model.radian = (random.NextDouble()) * Math.PI / 3 - Math.PI / 6;
                    }

                    // 空中に漂うモルペルを出す確率を高める
                    if (level >= levelTable.Length - 2)
                    {
                        // Levels 2 and 3 give type 0 only, level 1 picks type 0 or 1, and level 0
                        // picks from 0 to 2.
                        model.type = 0;
                    }
                    else if (level >= levelTable.Length - 3)
                    {
                        model.type = random.Next(2);
                    }
                    else
                    {
                        model.type = random.Next(3);
                    }

                    // UFOのスピードを上げる
                    if (level >= levelTable.Length - 1)
                    {
                        // Speed is 5 at level 3, between 4 and 6 at levels 1 and 2, and between 3
                        // and 6 at level 0.
                        model.speed = 5;
                    }
                    else if (level >= levelTable.Length - 3)
                    {
                        model.speed = random.NextDouble() * 2 + 4;
                    }
                    else
                    {
                        model.speed = random.NextDouble() * 3 + 3;
                    }

                    // Picks one of the ImageType values before MAX.
                    model.imagetype = (ufo.ImageType)random.Next((int)ufo.ImageType.MAX);

                    // The model joins InstancesUfo for updates and hit tests, and its sprite goes
                    // on the character canvas.
                    InstancesUfo.Add(model);
                    TohoTewireisen.Sprite.Characters.ufo usercontrol = new TohoTewireisen.Sprite.Characters.ufo(model);
                    AddCharacter(usercontrol);
                }
            }

            // 鈴仙の更新
            Reisen.Update();

            // UFOの更新
            foreach (var ufo in InstancesUfo)
            {
                ufo.Update();
            }

            // 当たってるかの判定
            bool isHit = false;
            // Each ufo scores only once: IsHit stays set, so later frames skip it here, but it
            // still counts for the game-over test below.
            foreach (var ufo in InstancesUfo)
            {
                if (!ufo.IsHit)
                {
                    bool hit = CollisionHelper.IsHit(ufo.collision, Reisen.collision);
                    if (hit)
                    {
                        score += 1000;
                        ufo.IsHit = true;
                        // エフェクトをつくる
                        TohoTewireisen.Model.Effect.Effect effect = new Model.Effect.Effect();
                        // The effect model is kept in InstancesEffect so it is updated every
                        // frame; RemoveObjects drops it once it has been queued in
                        // InstancesEffect2Del.
                        InstancesEffect.Add(effect);

                        // System.Windows.Point is a struct, so the effect keeps a copy of where
                        // Reisen was at the hit and does not follow her afterwards.
                        effect.position = Reisen.position;
                        TohoTewireisen.Sprite.Effects.Hit effectControl = new Sprite.Effects.Hit(effect);
                        AddEffect(effectControl);
                    }

                    // isHit gathers hits from every ufo, so the two sounds below play once per
                    // frame however many ufos were hit.
                    isHit |= hit;
                }
            }

            if (isHit)
            {
                Play(SETYPE.Itai);
                Play(SETYPE.Bosu);
            }
            // 判定を外すとゲームオーバーになる。
            if (Reisen.JumpPos <= 0)
            {
                // While JumpPos is 0 or less, any overlap ends the game. This includes ufos
                // already counted as hit.
                foreach (var ufo in InstancesUfo)
                {
                    if (CollisionHelper.IsHit(ufo.collision, Reisen.collision))
                    {
                        ToBeGameOver();
                        break;
                    }
                }
            }

            // エフェクトの更新
            foreach (var effect in InstancesEffect)
            {
                effect.Update();
            }

            // スコアを加算
            if (status == Status.Gaming)
            {
                // The status test matters because the overlap check above may already have
                // switched to GameOver, and that frame then earns no points.
                score += 10;
            }

            // 時間の短縮
            time -= timeCount[frame % (ulong)timeCount.Length];
            // The timeCount steps 1, 2, 1, 2, 2, 2 repeat and take 10 per 6 frames, so 12000 lasts
            // 7200 frames. At 60 frames a second, that is 100 per second, which matches the
            // hundredths shown in TimeText.
            ++frame;
        }

        private void Check()
        {
            // Ufos past the right edge are queued here, and RemoveObjects takes their sprites off.
            // The models stay in InstancesUfo.
            foreach (ufo ufo in InstancesUfo)
            {
                if (ufo.position.X > Width)
                {
                    ufo.Remove();
                }
            }

            // 時間切れか
            if (time <= 0)
            {
                // Steps of 2 can carry time below zero, so any value at or below 0 ends the game.
                ToBeGameOver();
            }
        }

        private void GameLoop()
        {
            // Only the Gaming state moves objects; the text refresh at the end runs in every
            // state.
            if (status == Status.Gaming)
            {
                Update();
                Check();
                RemoveObjects();
            }
            else if (status == Status.GameOver)
            {
                ++substatus;
                // The loop is unhooked first, so no later frame runs this screen's logic while the
                // next page is set up.
                if (substatus == 60)
                {
                    // ループを解除する。
                    CompositionTarget.Rendering -= CompositionTarget_Rendering;

                    // ゲームオーバー画面へ遷移する。
                    PageSwitcher switcher = Parent as PageSwitcher;
                    // Score is set now and the flags below before Navigate, because GameOver reads
                    // the flags when it loads.
                    GameOver over = new GameOver(switcher);
                    over.Score = score;

                    // The stored best is N0 invariant text, so AllowThousands and the invariant
                    // culture are needed for "12,345" to parse.
                    uint highestScore = uint.Parse(HighScore._highestScore, System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);
                    // score is an int and highestScore a uint, so both are compared as long. A new
                    // best is saved in the same N0 text form it was parsed from.
                    if (score > highestScore)
                    {
                        HighScore._highestScore = score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
                        HighScore.WriteOutHighScore();
                        over.IsNewHighScore = true;
                    }

                    // A score of 60000 or more counts as all clear, which hides the game-over
                    // picture.
                    if (score >= 60000)
                    {
                        over.IsAllClear = true;
                    }

                    switcher.Navigate(over);
                }
            }
            else if (status == Status.Start)
            {
                // The first Start frame builds Reisen and starts the storyboard; Gaming begins 60
                // frames later.
                if (substatus == 0)
                {
                    InitializeReisen();
                }

                ++substatus;
                if (substatus == 60)
                {
                    ToBeGaming();
                }
            }

            ScoreText.Text = score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);

            // time is in hundredths of a second. 12000 shows as 2:00.00, and 7345 shows as
            // 1:13.45, because 7345 / 6000 = 1, 73 % 60 = 13, and the remainder is 45.
            TimeText.Text = string.Format("{0}:{1:00}.{2:00}", time / 6000, (time / 100) % 60, time % 100);
        }
        
        /// <summary>
        /// These helpers only add or remove children of the named canvases; callers keep the lists
        /// of models separately.
        /// </summary>
        public void AddBackground(UserControl usercontrol)
        {
            BackgroundCanvas.Children.Add(usercontrol);  
        }

        public void RemoveBackground(UserControl usercontrol)
        {
            BackgroundCanvas.Children.Remove(usercontrol);
        }

        public void AddForeground(UserControl usercontrol)
        {
            ForegroundCanvas.Children.Add(usercontrol);
        }

        public void AddCharacter(UserControl usercontrol)
        {
            CharactersCanvas.Children.Add(usercontrol);
        }

        public void RemoveCharacter(UserControl usercontrol)
        {
            CharactersCanvas.Children.Remove(usercontrol);
        }

        public void AddEffect(UserControl usercontrol)
        {
            EffectCanvas.Children.Add(usercontrol);
        }

        public void RemoveEffect(UserControl usercontrol)
        {
            EffectCanvas.Children.Remove(usercontrol);
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // クリックが発生した瞬間
            ClickPoint = e.GetPosition(this);
            // LastClicked keeps the previous value of Clicked, so after a second press both read
            // true.
            LastClicked = Clicked;
            Clicked = true;
        }

        // オブジェクト側から削除を命令がされたオブジェクトを削除する
        private void RemoveObjects()
        {
            foreach (Effect elem in InstancesEffect2Del)
            {
                Instance.RemoveEffect(elem.usercontrol);
                InstancesEffect.Remove(elem);
            }

            // Queued ufos lose only their sprite; the queue is then cleared, so each sprite is
            // removed once.
            foreach (ufo elem in InstancesUfo2Del)
            {
                RemoveCharacter(elem.usercontrol);
            }
            InstancesUfo2Del.Clear();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Resource names are the default namespace plus the folder path of each embedded mp3;
            // a name that does not match gives a null stream.
            Assembly _assembly = this.GetType().Assembly; //dllファイルからリソースを呼び出す
            SoundItai = _assembly.GetManifestResourceStream("TohoTewireisen.SE.itai.mp3");
            SoundBosu = _assembly.GetManifestResourceStream("TohoTewireisen.SE.bosu00.mp3");
            SoundJump = _assembly.GetManifestResourceStream("TohoTewireisen.SE.pyoro44_a.mp3");
        }

        public enum SETYPE
        {
            Itai ,
            Bosu,
            Jump,
        }

        public void Play(SETYPE type)
        {
            // A stream must have been loaded by UserControl_Loaded before Play runs.
            Stream s = null;
            switch (type)
            {
                case SETYPE.Itai: s = SoundItai; break;
                case SETYPE.Bosu: s = SoundBosu; break;
                case SETYPE.Jump: s = SoundJump; break;
            }
            // A new MediaElement is made for each call, so the Itai and Bosu sounds can play
            // together.
            MediaElement me = new MediaElement();
            me.Volume = 0.3;
            // Each sound type keeps one stream, which the last player read to its end.
            s.Position = 0;
            me.SetSource(s);
            me.MediaEnded += new RoutedEventHandler(me_MediaEnded);
            // Put in the tree so it can play. me_MediaEnded or me_MediaFailed removes it again.
            LayoutRoot.Children.Add(me);

            me.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(me_MediaFailed);

            me.Play();
        }

        void me_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            LayoutRoot.Children.Remove(sender as MediaElement);
        }
        void me_MediaEnded(object sender, RoutedEventArgs e)
        {
            MediaElement me = sender as MediaElement;
            LayoutRoot.Children.Remove(me);
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // The last stylus point in the collection is the most recent position, relative to
            // this control.
            StylusPointCollection pointCollection = e.StylusDevice.GetStylusPoints(this);
            var currentStylusPoint = pointCollection[pointCollection.Count - 1];
            // CurrentMousePosition is a Point field, so X and Y can be set in place.
            CurrentMousePosition.X = currentStylusPoint.X;
            CurrentMousePosition.Y = currentStylusPoint.Y;
        }
    }
}
