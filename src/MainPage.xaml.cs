/*
 * Runs a Silverlight lander game in which the player steers a craft through zero-gravity space,
 * pulled by asteroids, onto a landing pad. A zero-length Storyboard that restarts itself in its
 * Completed handler acts as the per-frame loop: it reads keys, applies thrust and asteroid pull,
 * moves the camera, updates the sprites and steps the Farseer simulator. A one-second
 * DispatcherTimer runs the end-of-level bonus display and the countdown before each stage, and it
 * calls LevelStart to spawn that stage's asteroids from the stages list read out of Levels.xml at
 * startup. Collisions reported by the lander's geometry lead to CheckLanding, then
 * MissionCompleted or MissionFailed, which move the game between stages or to game over through
 * the shared Game state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using System.Windows.Threading;
using System.Xml;
using System.Windows.Browser;

using System.Globalization;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Collisions;


namespace Asteriod_Lander
{
    public partial class MainPage : UserControl
    {
        KeyHandler keyHandler = new KeyHandler();
        /// <summary>
        /// Holds no animations; with zero duration it completes at once, and MainGameLoop restarts
        /// it, so it fires roughly once per rendered frame.
        /// </summary>
        Storyboard gameLoop = new Storyboard();

        /// <summary>
        /// Built with zero gravity, so the only pulls are the forces MainGameLoop applies towards
        /// each asteroid.
        /// </summary>
        PhysicsSimulator physicsSimulator;

        /// <summary>
        /// Current camera scale, eased each frame towards requestedZoom by ZoomControl.
        /// </summary>
        float zoom;
        float requestedZoom;
        /// <summary>
        /// Thrust factor that starts at 1 and grows each frame the Up key is held, then drops back
        /// to 1 on release.
        /// </summary>
        float rocketMultiplier = 1;
        /// <summary>
        /// Fraction of fuel left, where 1.0 is full; it is shown as a percentage and turned into
        /// the fuel bonus.
        /// </summary>
        float fuelLevel=1.0f;

        Vector2 targetCenterOfGravity = new Vector2(0, 0);

        LandingPad pad;
        Lander lander;
        /// <summary>
        /// Vector from the landing pad to the lander, used for both the zoom level and the pointer
        /// arrow.
        /// </summary>
        Vector2 distanceToLandingPad = new Vector2(0, 0);
        Explosion explosion = new Explosion(0, 0);
        List<Asteriod> asteriods = new List<Asteriod>();
        List<Scrap> scraps = new List<Scrap>();
        List<Stage> stages = new List<Stage>();

        Flame flame = new Flame();
        Arrow arrow = new Arrow();

        string hostName = "";

        /// <summary>
        /// Number of frames the intro stays on screen before the title screen appears.
        /// </summary>
        int frameCounterIntro = 180;

        /// <summary>
        /// Set at mission completion when the score would make the high-score list, so second_Tick
        /// flashes the notice during the bonus display.
        /// </summary>
        bool FlashHighScore;


        public MainPage()
        {
            // Children added below stack in this order, so later ones draw above earlier ones:
            // flame under pad, scraps and lander, explosion and arrow on top.
            InitializeComponent();
            keyHandler.HookEvents(this);

            gameLoop.Duration = TimeSpan.FromMilliseconds(0);
            gameLoop.Completed += new EventHandler(MainGameLoop);
            gameLoop.Begin();
            physicsSimulator = new PhysicsSimulator(new Vector2(0, 0));
            GameContent.Children.Add(flame);
            
            
            pad = new LandingPad(physicsSimulator, 0.75, 0.75);
            GameContent.Children.Add(pad);
            // Six debris pieces, three for each image, that sit off screen until a crash scatters
            // them.
            scraps.Add(new Scrap(physicsSimulator, "Scraps.png", 0.1, 0.1));
            scraps.Add(new Scrap(physicsSimulator, "Scraps.png", 0.1, 0.1));
            scraps.Add(new Scrap(physicsSimulator, "Scraps.png", 0.1, 0.1));
            scraps.Add(new Scrap(physicsSimulator, "Scraps2.png", 0.1, 0.1));
            scraps.Add(new Scrap(physicsSimulator, "Scraps2.png", 0.1, 0.1));
            scraps.Add(new Scrap(physicsSimulator, "Scraps2.png", 0.1, 0.1));
            GameContent.Children.Add(scraps[0]);
            GameContent.Children.Add(scraps[1]);
            GameContent.Children.Add(scraps[2]);
            GameContent.Children.Add(scraps[3]);
            GameContent.Children.Add(scraps[4]);
            GameContent.Children.Add(scraps[5]);
            lander = new Lander(physicsSimulator, 1.0, 1.0);
            GameContent.Children.Add(lander);

            GameContent.Children.Add(explosion);
            
            GameContent.Children.Add(arrow);

            // Stages must be loaded before any countdown, since second_Tick and LevelStart index
            // stages by Game.currentStage.
            LoadXMLLevels(ref stages);

            
            HighScoreHandler.UpdateHighScoreList();

            // Drives second_Tick once per second for the bonus and stage countdowns, apart from
            // the frame loop.
            DispatcherTimer second = new DispatcherTimer();
            second.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            second.Tick += new EventHandler(second_Tick);
            second.Start();

            hostName = HtmlPage.Document.DocumentUri.Host;
            Tracker.TrackFeature("START", hostName);
        }

        /// <summary>
        /// Sets the game up for a fresh run from the title or game-over screen: parks the lander at
        /// the origin and hides it, clears asteroids, moves debris away and resets fuel and score
        /// before Game.RestartGame.
        /// </summary>
        void Restart()
        {

            
            // The body is checked for null because the lander's physics body may not exist yet on
            // the first start.
            if (lander.polygonBody != null)
            {
                lander.polygonBody.ResetDynamics();
                lander.polygonBody.Position = new Vector2(0, 0);
                HideLander();
            }
            
            RemoveAsteriods();
            MoveScrapOffScreen();


            fuelLevel = 1.0f;
            Game.playerScore = 0;

            Game.RestartGame();
            UIGAMEOVER.Visibility = Visibility.Collapsed;
            flame.image.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Each frame, while Playing or GameOver, it places the camera, handles input, applies the
        /// asteroid pull, updates sprites, arrow and HUD, and steps physics; in Intro it only
        /// counts frames down.
        /// </summary>
        void MainGameLoop(object sender, EventArgs e)
        {

            if ((Game.gameState == Game.States.Playing) || Game.gameState == Game.States.GameOver)
            {
                Vector2 tmpPos = new Vector2(0, 0);
                float tmpRotation=0;
                // The lander's position and rotation are copied once here and used for the camera,
                // the pull, the flame and the arrow in this frame.
                if (lander.polygonBody != null)
                {
                    tmpPos = lander.polygonBody.Position;
                    tmpRotation = lander.polygonBody.Rotation;
                }
                // The collision handler is attached only once, after the lander has loaded its
                // geometry; the flag keeps later frames from adding the same handler again.
                if ((lander.bLoaded) && (lander.bCollisionHooked == false))
                {
                    lander.geom.OnCollision += new CollisionEventHandler(OnCollision);
                    lander.bCollisionHooked = true;
                }
                ZoomControl();

                // Scales around the lander's position, then shifts so the lander sits at the
                // centre of the plugin area.
                ScaleTransform scale = new ScaleTransform();
                scale.ScaleX = zoom;
                scale.ScaleY = zoom;
                scale.CenterX = tmpPos.X;
                scale.CenterY = tmpPos.Y;


                TranslateTransform center = new TranslateTransform();
                center.X = -tmpPos.X + Application.Current.Host.Content.ActualWidth / 2;
                center.Y = -tmpPos.Y + Application.Current.Host.Content.ActualHeight / 2;

                TransformGroup tg = new TransformGroup();
                tg.Children.Add(scale);
                tg.Children.Add(center);

                // The transform is applied only while Playing, so on game over the view stays
                // where the crash happened.
                if (Game.gameState == Game.States.Playing)
                {
                    GameContent.RenderTransform = tg;
                }


                
                // Controls work only once the stage countdown has finished.
                if (Game.gameState == Game.States.Playing && Game.bCountDownDone)
                {
                    if (keyHandler.IsKeyPressed(Key.Up) && fuelLevel>0.0f)
                    {
                        // At rotation 0 the vector (sin, -cos) is (0, -1), straight up on screen,
                        // and it turns with the lander; the force is 20000 times the growing
                        // multiplier.
                        lander.polygonBody.ApplyForce(new Vector2((float)Math.Sin(lander.polygonBody.Rotation), -(float)Math.Cos(lander.polygonBody.Rotation)) * 20000 * rocketMultiplier);
                        rocketMultiplier += 0.019f; //engine increasing power when held down
                        flame.image.Visibility = Visibility.Visible;
                        // At 0.0006 per frame, a full tank gives about 1667 frames of thrust.
                        fuelLevel-=0.0006f;

                        // Volume rises with thrust: 0.25 at multiplier 1, and the 0.75 cap is
                        // reached at multiplier 4.33, after about 176 held frames.
                        SoundRocket.Volume=0.1+(rocketMultiplier*0.15f);
                        if (SoundRocket.Volume > 0.75)
                        {
                            SoundRocket.Volume = 0.75;
                        }

                        // The sound is rewound and restarted only when it is not already playing,
                        // so holding the key doesn't restart it every frame.
                        if ((SoundRocket.CurrentState == MediaElementState.Stopped) || (SoundRocket.CurrentState == MediaElementState.Paused))
                        {
                            SoundRocket.Position = new TimeSpan(0);
                            SoundRocket.Play();
                        }
                    }

                    if (keyHandler.IsKeyPressed(Key.Up) == false)
                    {
                        rocketMultiplier = 1;
                        flame.image.Visibility = Visibility.Collapsed; //hide flame image
                        
                        //sound management
                        if (SoundRocket.CurrentState == MediaElementState.Playing)
                        { 
                           // On release the engine sound fades by 0.01 per frame, and it is
                           // stopped once the volume reaches zero.
                           if(SoundRocket.Volume>0.0f)
                           {
                               SoundRocket.Volume -= 0.01f;
                           }
                           else
                           {
                               SoundRocket.Stop();
                           }
                        }
                        
                    }


                    if (keyHandler.IsKeyPressed(Key.Left))
                    {
                        // Left and right apply equal and opposite torque, so holding both cancels
                        // out.
                        lander.polygonBody.ApplyTorque(-600000);
                    }

                    if (keyHandler.IsKeyPressed(Key.Right))
                    {
                        lander.polygonBody.ApplyTorque(600000);
                    }


                }



                if (pad.bLoaded)
                {
                    // X comes from the pad's physics body and Y from its Canvas.Top value.
                    Vector2 tmpLandingPadPos = new Vector2(pad.polygonBody.Position.X, Convert.ToSingle(pad.GetValue(Canvas.TopProperty)));
                    distanceToLandingPad = tmpPos - tmpLandingPadPos;
                }



                foreach (Asteriod ast in asteriods)
                {
                    // Distance within which an asteroid pulls the lander; the same value also sets
                    // the strength of the pull on scraps below.
                    int landerPullRange = 1750;



                    if (ast.bLoaded)
                    {
                        // Each loaded asteroid pulls the lander, then pulls every loaded scrap, so
                        // with several asteroids a scrap is pulled by each one within range.
                        ast.Update();

                        Vector2 landerOffset = tmpPos - ast.polygonBody.Position;
                        // The pull grows linearly as the lander comes closer: at distance 1000
                        // it is (1750 - 1000) * 8 = 6000 along the direction towards the
                        // asteroid, and nothing at 1750 or farther.
                        if (landerOffset.Length() < landerPullRange)
                        {
                            Vector2 landerDirection = landerOffset;
                            landerDirection.Normalize();
                            lander.polygonBody.ApplyForce(-landerDirection * (landerPullRange - landerOffset.Length()) * 8f);
                        }

                        foreach (Scrap srp in scraps)
                        {
                            int scrapPullRange = 1500 ;

                            if (srp.bLoaded)
                            {
                                srp.Update();
                                Vector2 scrapOffset = srp.polygonBody.Position - ast.polygonBody.Position;
                                
                                if (scrapOffset.Length() < scrapPullRange)
                                {
                                    Vector2 scrapDirection = scrapOffset;
                                    // A scrap exactly on an asteroid's centre has zero length, and
                                    // it is left unnormalised to avoid dividing by zero.
                                    if (scrapDirection.Length()>0)
                                    {
                                        scrapDirection.Normalize();
                                    }
                                    // The scrap force uses the lander range 1750 while the test
                                    // uses 1500, so a scrap just inside 1500 still gets a pull of
                                    // (1750 - 1500) * 7 = 1750.
                                    srp.polygonBody.ApplyForce(-scrapDirection * (landerPullRange - scrapOffset.Length()) * 7f);
                                }
                            }
                            
                        }
                    }
                                        
                }

                

                    

                // Sprite updates run even in GameOver so the explosion and scraps keep animating
                // after a crash.
                explosion.Update();
                pad.Update();

                lander.Update();
                flame.Update(tmpPos, tmpRotation,rocketMultiplier);

                // Atan2(1, 0) is π/2, so the arrow angle is the pad-to-lander direction measured
                // from straight down.
                Vector2 referenceDirection = new Vector2(0, 1);

                
                //arrow to point at landing
                if (distanceToLandingPad.Length()>200 && Game.bCountDownDone)
                {
                    arrow.Visibility = Visibility.Visible;
                    Vector2 padToLander = distanceToLandingPad;
                    padToLander.Normalize();

                    double angle = Math.Atan2(padToLander.Y, padToLander.X) - Math.Atan2(referenceDirection.Y, referenceDirection.X);
                    // The arrow appears only once the lander is more than 200 units from the pad,
                    // and only after the countdown.
                    arrow.Update(tmpPos, angle, distanceToLandingPad.Length(), zoom);
                }
                else
                {
                    arrow.Visibility = Visibility.Collapsed;
                }


                // The "0%" format shows 0.4567 as "46%".
                TextFuelLevel.Text = "Fuel: " + string.Format("{0:0%}", fuelLevel);
                TextScore.Text = "Score: " + Game.playerScore.ToString();

                // The second high-score list is refreshed only after both the upload and the
                // download of scores have finished.
                if (Game.gameState == Game.States.GameOver && HighScoreHandler.isHighScoreUploaded == true && HighScoreHandler.isHighScoreDownloaded==true)
                {
                    highScoreList2.UpdateHighScoreList();
                    highScoreList2.Visibility = Visibility.Visible;
                }

                // Physics stops while a completed level waits for its bonus and countdown, so the
                // lander stays put on the pad.
                if (Game.bLevelCompleted == false)
                {
                    // A fixed step of 0.001 per frame, so game speed follows the frame rate.
                    physicsSimulator.Update(0.001f);
                }


            }
            else if (Game.gameState == Game.States.Intro)
            {
                // With 180 frames at the start, the title appears once the counter goes below
                // zero, after 181 frames.
                if (frameCounterIntro < 0)
                {
                    Game.gameState = Game.States.Title;
                    Intro.Visibility = Visibility.Collapsed;
                    TitleScreen.Visibility = Visibility.Visible;
                }
                frameCounterIntro--;
            }

            gameLoop.Begin();

        }

        /// <summary>
        /// Called by second_Tick when the stage countdown ends: replaces the asteroids with the
        /// current stage's set, moves the pad, resets the lander to the origin with full fuel and
        /// shows it.
        /// </summary>
        void LevelStart()
        {
            RemoveAsteriods();

            foreach (AsteriodStageData ast in stages[Game.currentStage].listAsteriodStageData)
            {
                Asteriod asteriodObject = new Asteriod(physicsSimulator, ast.asteriodPosition, ast.ImageName, ast.Scale, ast.Scale, true);
                asteriods.Add(asteriodObject);
                // Inserted at index 0 so asteroids draw behind every other game sprite.
                GameContent.Children.Insert(0,asteriodObject);
            }
            pad.polygonBody.Position = stages[Game.currentStage].LandingPadPosition;

            lander.polygonBody.Position = new Vector2(0, 0);
            lander.polygonBody.ResetDynamics();

            fuelLevel = 1.0f;

            GridStageStartText.Visibility = Visibility.Collapsed;

            ShowLander();

            // Starting zoomed far out lets ZoomControl ease the view in; it then targets at least
            // 0.2.
            zoom = 0.1f;
        }


        /// <summary>
        /// Ends a level on a safe landing: scores the fuel bonus, sets the flag that freezes
        /// physics and blocks more landing checks, and moves to the next stage, whose countdown
        /// second_Tick will run.
        /// </summary>
        void MissionCompleted()
        {
            Tracker.TrackFeature("LEVEL_" + Convert.ToString(Game.currentStage + 1) + "_COMPLETED", hostName);
            Game.bLevelCompleted = true;
            gameOverText.Text = "Mission completed!";

            //bonus for fuel
            Int32 tmpScore = Convert.ToInt32((fuelLevel+1) * 100);
            // The bonus is 100 plus 100 times the fuel left, e.g. half a tank gives 150 and a full
            // tank 200.
            Game.playerScore += tmpScore;
            TextMissionCompletedBonus.Text = "Bonus " + tmpScore.ToString();
            TextMissionCompletedScore.Text = "Score " + Game.playerScore.ToString();


            // flash high score text if it's about to get highscore
            
            if (HighScoreHandler.isHighScore(Game.playerScore))
            {
                FlashHighScore = true;
            }
            else
            {
                FlashHighScore = false;
            }

            // Fuel is refilled here as well as in LevelStart.
            fuelLevel = 1.0f;

            // Game.NextStage is expected to reset the countdown flags that second_Tick uses to
            // show the bonus and count in the next stage.
            NextStage();
        }

        /// <summary>
        /// Ends the run: shows the game-over panel with the reason, offers high-score entry when
        /// the score qualifies, plays the explosion, and replaces the lander with thrown debris.
        /// </summary>
        void MissionFailed(string reason)
        {
            

            ShowHighScoreList();

            gameOverText.Text = "Mission Failed! \n"+ reason;
            UIGAMEOVER.Visibility = Visibility.Visible;
            StopAllSound();

            if (HighScoreHandler.isHighScore(Game.playerScore))
            {
                highScoreList2.Visibility = Visibility.Collapsed;
                NewHighScore.Visibility = Visibility.Visible;
            }
            else
            {
                NewHighScore.Visibility = Visibility.Collapsed;
                highScoreList2.Visibility = Visibility.Visible;
            }
            
            // The game state changes before focus moves to the name entry, so the frame loop stops
            // applying the camera and controls from this frame on.
            Game.GameOver();
            NewHighScore.setFocus();

            // The explosion is placed left of and above the lander's centre, by twice the image
            // width and one image height.
            explosion.AddExplosion(Convert.ToInt32(lander.polygonBody.Position.X - lander.image.ActualWidth * 2), Convert.ToInt32(lander.polygonBody.Position.Y - lander.image.ActualHeight));

            // The chained assignment rewinds both the explosion and rocket sounds.
            SoundExplosion.Position = SoundRocket.Position = new TimeSpan(0);
            SoundExplosion.Play();

            //boom!
            Vector2 originalPos = lander.polygonBody.Position;
            // Position and velocity are saved before the reset, which clears the velocity, and the
            // lander is moved far away, out of play.
            Vector2 originalVelocity = lander.polygonBody.LinearVelocity;

            lander.polygonBody.ResetDynamics();
            lander.polygonBody.Position = new Vector2(-10000, 0);

            // Seeded with the crash X position, so a crash at the same X throws the debris in the
            // same pattern.
            Random randomNumber = new Random(Convert.ToInt32(originalPos.X));

            foreach (Scrap currentScrap in scraps)
            {
                currentScrap.Visibility = Visibility.Visible;

                // A zero velocity is left unnormalised, as it would divide by zero; the scraps are
                // thrown against the direction of travel, with a force between 1,250,000 and
                // 2,250,000 plus jitter.
                if (originalVelocity.Length() > 0)
                {
                    // After the first pass the vector is already of unit length, so later passes
                    // leave it unchanged.
                    originalVelocity.Normalize();
                }
                // Each scrap starts 0 to 99 units right of and below the crash point.
                Vector2 newScrapPosition = new Vector2(originalPos.X + randomNumber.Next(100), originalPos.Y + randomNumber.Next(100));
                currentScrap.polygonBody.Position = newScrapPosition;
                int multiplier = randomNumber.Next(5, 10) * 250000;
                currentScrap.polygonBody.ApplyForce(new Vector2(multiplier * -originalVelocity.X + randomNumber.Next(1000), multiplier * -originalVelocity.Y + randomNumber.Next(1000)));
            }

        }

        /// <summary>
        /// Advances the stage and wraps to the first stage after the last one loaded, so play loops
        /// through the levels.
        /// </summary>
        void NextStage()
        {
            Game.NextStage();
            if (Game.currentStage >= stages.Count)
            {
                Game.currentStage = 0;
            }

        }

       

        /// <summary>
        /// Takes each asteroid out of the simulation and the visual tree before emptying the list,
        /// so no old asteroid keeps pulling or colliding.
        /// </summary>
        void RemoveAsteriods()
        {
            foreach (Asteriod ast in asteriods)
            {
                ast.polygonBody.Enabled = false;
                ast.polygonBody.Dispose();
                ast.polygonGeom.Dispose(); 
                GameContent.Children.Remove(ast);

            }

            asteriods.Clear();
        }

        /// <summary>
        /// Parks each scrap that has a body in a row 100 units apart, starting at (-5000, 1000),
        /// with its motion cleared; the row index advances only for scraps that have a body.
        /// </summary>
        void MoveScrapOffScreen()
        {
            int scrapPos = 0;
            foreach (Scrap scrap in scraps)
            {
                if (scrap.polygonBody != null)
                {
                    scrap.polygonBody.ResetDynamics();
                    scrap.polygonBody.Position = new Vector2((-5000) - (scrapPos * 100), 1000);
                    scrapPos++;
                }
            }
        }
        void HideScraps()
        {
            foreach (Scrap s in scraps)
            {
                s.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Judges a touchdown on the pad. It is skipped once the level is completed, because
        /// contacts go on being reported while the lander rests on the pad.
        /// </summary>
        void CheckLanding()
        {
            if (Game.bLevelCompleted == false)
            {
                double tmpRotation = Math.Abs(lander.polygonBody.Rotation - pad.polygonBody.Rotation);
                // 0.4 radians of tilt is allowed either way; 5.88 is about 2π minus 0.4, so a
                // difference just short of a full turn also counts as upright.
                if (tmpRotation <= 0.4f || tmpRotation >= 5.88f)//error in landing
                {
                    // Sideways speed must be below 500 and vertical speed below 3000; an upright
                    // but faster touchdown fails as too hard.
                    if (Math.Abs(lander.polygonBody.LinearVelocity.X) < 500 && Math.Abs(lander.polygonBody.LinearVelocity.Y) < 3000)
                    {
                        MissionCompleted();
                    }
                    else
                    {
                        MissionFailed("Too hard landing");
                    }
                }
                else//crash
                {
                    MissionFailed("Lander tilted too much");
                }
            }
        }

        void ShowHighScoreList()
        {
            // Refreshes the shared score data, then both on-screen lists.
            HighScoreHandler.UpdateHighScoreList();
            highScoreList.UpdateHighScoreList();
            highScoreList2.UpdateHighScoreList();
        }

        void StopAllSound()
        {
            SoundRocket.Stop();
        }

        /// <summary>
        /// Hides the pad as well as the lander and arrow; ShowLander brings back the lander and pad
        /// but leaves the arrow for the frame loop to show.
        /// </summary>
        void HideLander()
        {
            lander.image.Visibility = Visibility.Collapsed;
            arrow.Visibility = Visibility.Collapsed;
            pad.image.Visibility = Visibility.Collapsed;
        }

        void ShowLander()
        {
            lander.image.Visibility = Visibility.Visible;
            arrow.Visibility = Visibility.Collapsed;
            pad.image.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Targets a zoom of 100 divided by the distance to the pad, limited to the range 0.2 to 1,
        /// and moves 1% of the remaining gap per frame. At 250 units the target is 0.4, so from 0.1
        /// the zoom goes to 0.103. At distance zero the previous target is kept.
        /// </summary>
        void ZoomControl()
        {
            if (distanceToLandingPad.Length() > 0)
            {
                requestedZoom = 100 / distanceToLandingPad.Length();
            }

            float zoomSpeed = 0.01f;

            if (requestedZoom > 1)
            {
                requestedZoom = 1;
            }

            if (requestedZoom < 0.2f)
            {
                requestedZoom = 0.2f;
            }

            float delta = Math.Abs(requestedZoom - zoom);

            if (zoom < requestedZoom)
            {
                zoom += delta * zoomSpeed;
            }
            if (zoom > requestedZoom)
            {
                zoom -= delta * zoomSpeed;
            }

        }

        /// <summary>
        /// Reads Levels.xml as a stream, remembering the last start tag so each text value goes to
        /// the matching field. A Level start tag makes a new stage and an Asteriod start tag a new
        /// asteroid record; their end tags add the stage to the list and the asteroid to the
        /// current stage. Pad and name fields need an open Level, and position, scale and image
        /// fields need an open Asteriod, since they write into those objects.
        /// </summary>
        private void LoadXMLLevels(ref List<Stage> stages)
        {

            // Scale is parsed with en-US rules so a decimal point is read the same way whatever
            // the player's locale.
            CultureInfo culture = new CultureInfo("en-US");
            using XmlReader reader = XmlReader.Create("Levels.xml");
            string currentElement = "";
            Stage tmpStage = null;
            AsteriodStageData tmpAsteriodData = null;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        currentElement = reader.Name;
                        // Text nodes that follow unlisted elements, or the whitespace inside them,
                        // are ignored by the chain below.
                        if (currentElement == "Level") tmpStage = new Stage();
                        if (currentElement == "Asteriod") tmpAsteriodData = new AsteriodStageData();
                        break;

                    case XmlNodeType.Text:
                        if (currentElement == "PositionX")
                        {
                            tmpAsteriodData.asteriodPosition.X = Convert.ToInt32(reader.Value);
                        }
                        else
                            if (currentElement == "PositionY")
                            {
                                tmpAsteriodData.asteriodPosition.Y = Convert.ToInt32(reader.Value);
                            }
                            else
                                if (currentElement == "Scale")
                                {

                                    tmpAsteriodData.Scale = Convert.ToSingle(reader.Value, culture);
                                }
                                else
                                    if (currentElement == "ImageName")
                                    {
                                        tmpAsteriodData.ImageName = reader.Value;
                                    }
                                    else
                                        if (currentElement == "PadPositionX")
                                        {
                                            tmpStage.LandingPadPosition.X = Convert.ToInt32(reader.Value);
                                        }
                                        else
                                            if (currentElement == "PadPositionY")
                                            {
                                                tmpStage.LandingPadPosition.Y = Convert.ToInt32(reader.Value);
                                            }
                                            else
                                                if (currentElement == "Name")
                                                {
                                                    tmpStage.Name = reader.Value;
                                                }

                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Name == "Level")
                        {
                            stages.Add(tmpStage);

                        }
                        else
                            if (reader.Name == "Asteriod")
                            {
                                tmpStage.listAsteriodStageData.Add(tmpAsteriodData);
                            }
                        break;
                }
            }

        }

        /// <summary>
        /// Geometry order in a contact is not fixed, so each tag pair is checked both ways round.
        /// Lander on ground ends the run and lander on pad goes to CheckLanding; returning true
        /// lets the simulator keep the contact.
        /// </summary>
        bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {

            if (geom1.Body.Tag != null && geom2.Body.Tag != null)
            {
                if (geom1.Body.Tag.ToString() == "LANDER" && geom2.Body.Tag.ToString() == "GROUND")
                {
                    MissionFailed("You crashed");
                }
                if (geom1.Body.Tag.ToString() == "GROUND" && geom2.Body.Tag.ToString() == "LANDER")
                {
                    MissionFailed("You crashed");
                }


                if (geom1.Body.Tag.ToString() == "LANDER" && geom2.Body.Tag.ToString() == "PAD")
                {
                    CheckLanding();
                }
                if (geom1.Body.Tag.ToString() == "PAD" && geom2.Body.Tag.ToString() == "LANDER")
                {
                    CheckLanding();
                }

                
            }
            return true;
        }
        #region UI Events

        /// <summary>
        /// Runs once per second while Playing, in two phases. After a level is completed it counts
        /// the bonus display down, blinking the high-score notice if FlashHighScore is set; when
        /// that reaches zero it clears bCountDownDone to begin the stage countdown. That countdown
        /// shows the mission number, name and seconds left, and starts the level at zero.
        /// </summary>
        void second_Tick(object sender, EventArgs e)
        {
            if (Game.gameState == Game.States.Playing)
            {

                if (Game.bBonusCalculationsDone == false)
                {
                    if (Game.bonusCountDown <= 0)
                    {
                        Game.bBonusCalculationsDone = true;
                        Game.bCountDownDone = false;
                        BonusCalculations.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Game.bonusCountDown--;
                        BonusCalculations.Visibility = Visibility.Visible;

                        if (FlashHighScore == true)
                        {
                            TextMissionCompletedHighScoreInProgress.Visibility = Visibility.Visible;
                            // Swapping between bold and normal every second makes the notice
                            // blink.
                            if (TextMissionCompletedHighScoreInProgress.FontWeight == FontWeights.Bold)
                            {
                                TextMissionCompletedHighScoreInProgress.FontWeight = FontWeights.Normal;
                            }
                            else
                            {
                                TextMissionCompletedHighScoreInProgress.FontWeight = FontWeights.Bold;
                            }
                        }
                        else
                        {
                            TextMissionCompletedHighScoreInProgress.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                else
                {
                    if (Game.bCountDownDone == false)
                    {

                        Game.CountDown--;
                        if (Game.CountDown <= 0)
                        {
                            Game.bCountDownDone = true;
                            // Clearing the completed flag here starts physics again for the new
                            // stage.
                            Game.bLevelCompleted = false;
                            LevelStart();
                        }
                        else
                        {
                            TextStageStartText.Text = "Prepare for mission " + Convert.ToString(Game.currentStage + 1);
                            TextStageNameText.Text = stages[Game.currentStage].Name;
                            TextStageCountdownText.Text = Convert.ToString(Game.CountDown);
                            GridStageStartText.Visibility = Visibility.Visible;
                        }
                    }
                }

            }

        }
        #endregion UI Events

        /// <summary>
        /// Shows the game area and resets the run; the stage countdown in second_Tick then leads to
        /// LevelStart.
        /// </summary>
        private void ButtonStart_Click(object sender, RoutedEventArgs e)
        {
            TitleScreen.Visibility = Visibility.Collapsed;
            GameContent.Visibility = Visibility.Visible;
            Restart();
        }

        private void ButtonRestart_Click(object sender, RoutedEventArgs e)
        {
            // Debris left visible by a crash is hidden before the restart moves it away.
            HideScraps();
            Restart();
            Intro.Visibility = Visibility.Collapsed;
        }

        private void ButtonHighScore_Click(object sender, RoutedEventArgs e)
        {
            ShowHighScoreList();
            HighScore.Visibility = Visibility.Visible;
            TitleScreen.Visibility = Visibility.Collapsed;
            GameContent.Visibility = Visibility.Collapsed;
        }

        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            HighScore.Visibility = Visibility.Collapsed;
            Feedback.Visibility = Visibility.Collapsed;
            Instructions.Visibility = Visibility.Collapsed;
            Intro.Visibility = Visibility.Collapsed;
            GameContent.Visibility = Visibility.Collapsed;
            // Returning to the menu sets the title state, so the title screen is shown.
            Game.gameState = Game.States.Title;
            if (Game.gameState == Game.States.Title)
            {
                TitleScreen.Visibility = Visibility.Visible;
            }
            else
            {
                GameContent.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Each of these panels hides both the title and the game area while it is open;
        /// ButtonBack_Click closes them.
        /// </summary>
        private void ButtonDropFeedback_Click(object sender, RoutedEventArgs e)
        {
            Feedback.Visibility = Visibility.Visible;
            TitleScreen.Visibility = Visibility.Collapsed;
            GameContent.Visibility = Visibility.Collapsed;
        }

        private void ButtonInstructions_Click(object sender, RoutedEventArgs e)
        {
            Instructions.Visibility = Visibility.Visible;
            TitleScreen.Visibility = Visibility.Collapsed;
            GameContent.Visibility = Visibility.Collapsed;
        }
    }
}
