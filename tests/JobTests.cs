/*
 * Plays the game end to end, one test per player-facing job, through scripted touches, clicks and
 * simulated time. Each test calls Start, optionally with a highest unlocked level, and Play to
 * enter a level. It then sends commands such as "down", "drag", "up" and "click" through Run, and
 * advances the clock with Wait. The results are read back from the one-line text each menu
 * reports, from scene objects and private fields read with Get, from the saved preferences file,
 * and from ad events. Shoot, Sink and Drop stand for a shot, a ball in the hole and a fall off the
 * track.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Game;
using Game.Agents;
using Game.Cam;
using Game.Effects;
using Game.Graphics;
using Game.Path;
using Game.Path.Goal;
using Game.Path.Modifiers;
using Game.Path.Obstacles;
using Game.Services;
using Game.UI;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>One test for each job of the game, played through the start's scene.</summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void StartReadsProgressAndOpensTheMainMenu()
        {
            // Seeds a best of 2 strokes for level 3 before the scene starts. The menu must read it
            // back as "2 STROKES", and it must show 3 stars, which RuleTests maps to 2 strokes.
            PlayerPrefs.SetInt("__strokes_level_3__", 2);
            Start(highestLevel: 3);
            Wait(1f);

            Assert.Equal("MainMenu: MINI | GOLF | LEVEL 3 | [PrevLevelButton] | [NextLevelButton off] | stars 3 | 2 STROKES | TOUCH TO PLAY", Line("MainMenu"));
            Assert.StartsWith("Track: 8 segments", Line("Track"));
            Bounds track = scene.pathManager.bounds;
            Vector3 size = track.size;
            // The camera stands back 1.5 times the largest side of the track bounds, divided by
            // 2·tan 30°. For a largest side of 20 that is 30 / 1.1547 ≈ 26 units back from the
            // track centre, along the camera's forward axis.
            float distance = 1.5f * Mathf.Max(size.x, size.y, size.z) / (2f * Mathf.Tan(30f * Mathf.Deg2Rad));
            Assert.True((track.center - scene.camera.transform.forward * distance - scene.camera.transform.position).magnitude < 0.01f);
            Assert.Equal(ColorScheme.GetColor(ColorType.Track), scene.materials[0].GetColor("_Color"));
        }

        /// <summary>
        /// Starts at level 3 with levels up to 3 unlocked, so only the previous button can act
        /// until the player moves down.
        /// </summary>
        [Fact]
        public void MainMenuButtonsChooseTheLevel()
        {
            Start(highestLevel: 3);
            string track3 = Line("Track");
            Color color3 = scene.materials[0].GetColor("_Color");
            // At the highest unlocked level the next button is inactive, so Run reports the click
            // as refused and the level stays 3.
            Assert.Equal("no active button NextLevelButton", Run("click NextLevelButton"));

            Run("click PrevLevelButton");
            Assert.Equal("MainMenu: MINI | GOLF | LEVEL 2 | [PrevLevelButton] | [NextLevelButton] | stars 0 | TOUCH TO PLAY", Line("MainMenu"));
            // A new level must rebuild the track and recolour the track material.
            Assert.NotEqual(track3, Line("Track"));
            Assert.NotEqual(color3, scene.materials[0].GetColor("_Color"));
            Run("click PrevLevelButton");
            Assert.Contains("LEVEL 1 | [PrevLevelButton off] | [NextLevelButton]", Line("MainMenu"));

            Run("click NextLevelButton");
            Run("click NextLevelButton");
            Assert.Contains("LEVEL 3 | [PrevLevelButton] | [NextLevelButton off]", Line("MainMenu"));
            // Returning to level 3 gives back the same track line and colour, so both depend only
            // on the level number.
            Assert.Equal(track3, Line("Track"));
            Assert.Equal(color3, scene.materials[0].GetColor("_Color"));
        }

        /// <summary>
        /// A touch at 540,500 on the main menu starts level 1. A shot fired at once counts no
        /// stroke, but a shot fired 0.6 s later counts one.
        /// </summary>
        [Fact]
        public void TouchToPlayOpensTheLevelAndAimsAfterHalfASecond()
        {
            Start();
            Run("down 540 500");
            Run("up 540 500");
            Shoot(0f, -200f);
            Assert.Equal(0, Get<int>(scene.levelManager, "_numStrokes"));

            Wait(0.6f);
            Assert.Null(Line("MainMenu"));
            // The level bar shows progress, then the current and next level numbers.
            Assert.Equal("LevelUI: progress 0% | 1 | 2 | [HomeButton]", Line("LevelUI"));
            Shoot(0f, -200f);
            Assert.Equal(1, Get<int>(scene.levelManager, "_numStrokes"));
            Wait(2f);
            Vector3 offset = scene.camera.transform.position - ball.trans.position;
            // After the shot the camera trails the ball at an offset near (0, 14, -12), within one
            // unit.
            Assert.True((offset - new Vector3(0f, 14f, -12f)).magnitude < 1f, offset.ToString());
        }

        [Fact]
        public void DragAimsAndReleaseShootsAwayFromTheDrag()
        {
            Start();
            Play();
            Run("down 540 500");
            Run("drag 640 300");
            Wait(0.5f);

            // One marker appears at the press point, in screen coordinates, while the finger is
            // held.
            TouchMarker marker = Assert.Single(UnityEngine.Object.FindObjectsOfType<TouchMarker>());
            Assert.Equal(new Vector3(540f, 500f, 0f), marker.trans.position);
            // Time runs at 0.2 while aiming and returns to 1 on release.
            Assert.Equal(0.2f, Time.timeScale);
            // The bar turns toward (-100, 200) in world X and Z: 333 degrees about Y.
            Assert.Equal("Aim: 56% toward 333 degrees", Line("Aim"));

            Run("up 640 300");
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<TouchMarker>());
            Vector3 velocity = ball.GetComponent<Rigidbody>().velocity;
            // The drag from (540,500) to (640,300) is (100,-200) on screen, and the ball leaves
            // the other way, along (-100, 200) in X and Z. Its length is √(100²+200²) ≈ 223.6
            // pixels, 0.559 of a 400-pixel full pull. Times the top speed of 18, that gives about
            // 10.06, which matches the 56% shown while aiming.
            Vector3 expected = new Vector3(-100f, 0f, 200f).normalized * (223.6f / 400f * 18f);
            Assert.True((new Vector3(velocity.x, 0f, velocity.z) - expected).magnitude < 0.2f, velocity.ToString());
            Assert.Equal(1, Get<int>(scene.levelManager, "_numStrokes"));
            Wait(2f);
            // The progress label must have moved off 0%: it now starts with a 1.
            Assert.StartsWith("LevelUI: progress 1", Line("LevelUI"));
        }

        [Fact]
        public void BallInTheHoleWinsAndSavesProgress()
        {
            Start();
            Play();
            // One short shot and then the sink makes a one-stroke win, reported as a hole in one
            // with 3 stars.
            Shoot(0f, -20f);
            Sink();
            Wait(0.5f);

            Assert.Equal(LevelState.Win, state);
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<ConfettiParticle>());
            Assert.Equal("GameWinUI: LEVEL 1 | FINISHED | stars 3 | HOLE IN ONE | TOUCH TO CONTINUE | [HomeButton]", Line("GameWinUI"));
            // The preferences file is read as key=value lines. Winning level 1 unlocks level 2 and
            // stores 1 as its best stroke count.
            string[] saved = File.ReadAllLines(PlayerPrefs.FileName);
            Assert.Contains("__level__=2", saved);
            Assert.Contains("__strokes_level_1__=1", saved);
        }

        [Fact]
        public void FallenBallIsRevivedAtItsLastSafePoint()
        {
            Start();
            Play();
            // Taken before the fall, so it can be compared with where the revive puts the ball.
            Vector3 safe = ball.lastSafePosition;
            Drop();

            // A fall removes the ball from the agent list and opens the revive menu with its
            // countdown.
            Assert.Empty(scene.agentManager.agents);
            Assert.StartsWith("ReviveMenu: CONTINUE? | [PlayVideoButton] | [SkipButton] | countdown ", Line("ReviveMenu"));
            // Watching the video resumes play at once, with the ball back at the last safe point.
            Run("click PlayVideoButton");
            Assert.Equal(LevelState.Playing, state);
            Assert.True((ball.trans.position - safe).magnitude < 0.1f);
            Wait(1f);
            Assert.Null(Line("ReviveMenu"));
            Assert.StartsWith("LevelUI", Line("LevelUI"));
        }

        /// <summary>
        /// After a win, a touch goes straight into level 2 without the main menu. After a loss, a
        /// touch replays the same level, so both cases show "2 | 3".
        /// </summary>
        [Fact]
        public void TouchAfterTheGameLoadsTheNextOrTheSameLevel()
        {
            Start();
            Play();
            Sink();
            Run("down 540 500");
            Run("up 540 500");
            Assert.Equal("LevelUI: progress 0% | 2 | 3 | [HomeButton]", Line("LevelUI"));
            Assert.Null(Line("MainMenu"));

            Wait(0.6f);
            Drop();
            // Skipping the revive video ends the attempt as a loss.
            Run("click SkipButton");
            Assert.Equal(LevelState.Lose, state);
            Run("down 540 500");
            Run("up 540 500");
            Assert.Equal("LevelUI: progress 0% | 2 | 3 | [HomeButton]", Line("LevelUI"));
        }

        [Fact]
        public void HomeButtonsGoBackToTheMainMenu()
        {
            Start();
            Play();
            // Records the resting height of the first item in menus[1], the level bar, so
            // reopening can be checked against it.
            Transform bar = scene.menus[1].GetComponentsInChildren<UIItem>()[0].transform;
            float opened = bar.position.y;
            Run("click HomeButton");
            Wait(1f);
            Assert.Null(Line("LevelUI"));
            // With nothing won yet, level 1 is also the highest, so both arrows are off.
            Assert.Contains("LEVEL 1 | [PrevLevelButton off] | [NextLevelButton off]", Line("MainMenu"));

            Play();
            Run("down 540 500");
            Run("drag 540 400");
            // Aiming again after going home must draw exactly one aim line, not one per visit.
            Assert.Single(Program.Screen().Split(Environment.NewLine), line => line.StartsWith("Aim"));
            Run("up 540 400");
            Sink();
            Run("click HomeButton");
            Wait(1f);
            Assert.Null(Line("GameWinUI"));
            // The win unlocked level 2, so the next arrow turns on.
            Assert.Contains("LEVEL 1 | [PrevLevelButton off] | [NextLevelButton]", Line("MainMenu"));

            Play();
            // The bar slid away when the level closed, and must be back at its open height after
            // Play.
            Assert.Equal(opened, bar.position.y);
            Drop();
            Run("click SkipButton");
            Run("click HomeButton");
            Wait(1f);
            Assert.Null(Line("GameLoseUI"));
            Assert.Contains("LEVEL 1", Line("MainMenu"));
        }

        [Fact]
        public void TrackIsBuiltFromConnectedSegmentsTheSameEveryTime()
        {
            // Level 10 gives a long track. It must begin with a cap, and end with the goal and
            // then a closing cap.
            Start(highestLevel: 10);
            List<Segment> segments = scene.pathManager.segments;
            Assert.Equal(SegmentType.Cap, segments[0].segmentType);
            Assert.Equal(SegmentType.Goal, segments[segments.Count - 2].segmentType);
            Assert.Equal(SegmentType.Cap, segments[segments.Count - 1].segmentType);
            // The first cap shares its start with the second segment. From there each segment
            // starts where the one before ends, so the chain has no gaps.
            Assert.Equal(segments[1].start, segments[0].start);
            for (int i = 2; i < segments.Count; i++) Assert.Equal(segments[i - 1].end, segments[i].start);
            // The hole pole stands over the hole in X and Z.
            Transform pole = Get<Transform>(Get<PathRender>(scene.pathManager, "_pathRender"), "_holePole");
            Assert.Equal(new Vector2(hole.x, hole.z), new Vector2(pole.position.x, pole.position.z));

            var merger = scene.pathManager.GetComponent<PathMeshMerger>();
            int vertices = 0;
            foreach (Segment s in segments) vertices += s.floorMesh.mesh.vertexCount;
            // The merged floor holds every segment's floor vertices, and the floor collider and
            // the left-wall renderer use those merged meshes themselves.
            Assert.Equal(vertices, merger.floorMesh.vertexCount);
            Assert.Same(merger.floorMesh, Get<MeshCollider>(scene.pathManager.colliders, "_floorCollider").sharedMesh);
            Assert.Same(merger.leftWallMesh, Get<MeshFilter>(Get<PathRender>(scene.pathManager, "_pathRender"), "_leftWallFilter").mesh);

            string level10 = Line("Track");
            int count10 = segments.Count;
            int corners10 = segments.FindAll(s => s.segmentType == SegmentType.Corner).Count;
            for (int level = 9; level >= 1; level--) Run("click PrevLevelButton");
            // Level 1 has fewer segments and fewer corners than level 10.
            Assert.True(segments.Count < count10);
            Assert.True(corners10 > segments.FindAll(s => s.segmentType == SegmentType.Corner).Count);
            for (int level = 2; level <= 10; level++) Run("click NextLevelButton");
            // Nine next clicks rebuild level 10 exactly as before.
            Assert.Equal(level10, Line("Track"));
        }

        [Fact]
        public void ModifiersChangeTheirSegments()
        {
            Start();
            var factory = scene.pathManager.GetComponent<SegmentFactory>();
            var props = Get<PathProperties>(scene.pathManager, "_pathProperties");
            // Builds one segment at (100, 0, 0), either straight and facing forward or a cap
            // facing back. It adds a single modifier before Setup and returns the result, so each
            // modifier can be measured alone.
            Segment Build(ModifierType modifier, bool straight = true)
            {
                Segment segment;
                if (straight)
                {
                    var s = factory.CreateSegment<StraightSegment>();
                    s.Init(new Vector3(100f, 0f, 0f), SegmentDirection.Forward, 6f, 10f);
                    segment = s;
                }
                else
                {
                    var c = factory.CreateSegment<CapSegment>();
                    c.Init(new Vector3(100f, 0f, 0f), SegmentDirection.Back, 6f);
                    segment = c;
                }
                segment.AddModifier(modifier, ref props);
                segment.Setup(ref props);
                return segment;
            }

            // Ramps move the end height by ±1.5. Bumps reach ±0.5 along the centre line. Walls
            // stand 0.8 high by default and 0.25 when small, and with no walls their top lies
            // below the floor.
            Assert.Equal(1.5f, Build(ModifierType.RampUp).end.y, 3);
            Assert.Equal(-1.5f, Build(ModifierType.RampDown).end.y, 3);
            Assert.Equal(0.5f, Mathf.Max(Build(ModifierType.BumpUp).centerPoints.ConvertAll(p => p.y).ToArray()), 2);
            // The lowest point is found as the maximum of the negated heights, negated back.
            Assert.Equal(-0.5f, -Mathf.Max(Build(ModifierType.BumpDown).centerPoints.ConvertAll(p => -p.y).ToArray()), 2);
            Assert.Equal(0.8f, Build(ModifierType.None).GetWallMesh(EdgeSide.Left).mesh.bounds.max.y, 3);
            Assert.Equal(0.25f, Build(ModifierType.SmallWalls).GetWallMesh(EdgeSide.Left).mesh.bounds.max.y, 3);
            Assert.True(Build(ModifierType.NoWalls).GetWallMesh(EdgeSide.Right).mesh.bounds.max.y < 0f);
            // A cap keeps a single centre point even with a bump modifier.
            Assert.Single(Build(ModifierType.BumpUp, straight: false).centerPoints);
        }
    
        [Fact]
        public void ObstaclesStandOnTheMiddleSegmentsAndTheSpringPushes()
        {
            // Level 5 places a box group, a cross and a spring, in that order.
            Start(highestLevel: 5);
            var obstacles = Get<List<Obstacle>>(scene.obstacleManager, "_obstacles");
            List<Segment> segments = scene.pathManager.segments;
            Assert.Equal(new[] { ObstacleType.Box, ObstacleType.Cross, ObstacleType.Bounce }, obstacles.ConvertAll(o => o.obstacleType));
            foreach (Obstacle obstacle in obstacles)
            {
                Vector3 at = obstacle.trans.position;
                // Each obstacle sits on some segment's start in X and Z. That segment's index must
                // lie between 2 and Count − 3, which keeps obstacles off the first two segments
                // and off the goal and closing cap.
                int index = segments.FindIndex(s => new Vector2(s.start.x - at.x, s.start.z - at.z).magnitude < 0.001f);
                Assert.InRange(index, 2, segments.Count - 3);
            }
            for (int level = 4; level >= 1; level--) Run("click PrevLevelButton");
            // Level 1 holds only box obstacles.
            Assert.All(obstacles, o => Assert.Equal(ObstacleType.Box, o.obstacleType));
            Run("click NextLevelButton");
            // Rebuilding level 2 must give its box group the same number of boxes.
            int boxes = obstacles.OfType<BoxGroup>().Single().GetComponentsInChildren<BoxObstacle>().Length;
            Run("click PrevLevelButton");
            Run("click NextLevelButton");
            Assert.Equal(boxes, obstacles.OfType<BoxGroup>().Single().GetComponentsInChildren<BoxObstacle>().Length);
            Run("click PrevLevelButton");

            var pools = Get<ObstaclePoolManager>(scene.obstacleManager, "_poolManager");
            // Takes a spring from the pool and places it at (0, 0, 5). A ball at z 3 rolling
            // forward at 2 must come back faster than it arrived, with a z velocity below -2.
            Obstacle spring = pools.GetNext(ObstacleType.Bounce);
            spring.Init(new Vector3(0f, 0f, 5f), scene.obstacleManager.transform);
            Play();
            ball.Init(new Vector3(0f, 0.5f, 3f));
            ball.SetVel(new Vector3(0f, 0f, 2f));
            Wait(0.5f);
            Assert.True(ball.GetComponent<Rigidbody>().velocity.z < -2f);
        }

        [Fact]
        public void BallTrailStretchAndLightFollowIt()
        {
            Start();
            Play();
            // The drag (80, -400) sends the ball fast toward +Z, so its trail points back toward
            // −Z.
            Shoot(80f, -400f);
            Wait(0.2f);

            LineRenderer trail = ball.GetComponentsInChildren<LineRenderer>()[0];
            // The first trail point follows the ball, and later points lie further behind it.
            Assert.Equal(ball.trans.position, trail.GetPosition(0));
            Assert.True(trail.GetPosition(7).z < trail.GetPosition(1).z);
            Transform render = Get<Transform>(ball.GetComponent<SpeedDeform>(), "_renderTrans");
            // At speed the ball's render stretches past 1.2 along Z and thins below 0.9 across X.
            Assert.True(render.localScale.z > 1.2f && render.localScale.x < 0.9f, render.localScale.ToString());
            AgentLight light = Assert.Single(UnityEngine.Object.FindObjectsOfType<AgentLight>());
            // One light follows about 2 units above the ball, in the track colour.
            Assert.True((light.transform.position - ball.trans.position - new Vector3(0f, 2f, 0f)).magnitude < 0.5f);
            Assert.Equal(ColorScheme.GetColor(ColorType.Track), light.GetComponent<Light>().color);
        }

        [Fact]
        public void BackgroundFlagAndConfettiAnimate()
        {
            Start();
            BackgroundQuad back = Assert.Single(UnityEngine.Object.FindObjectsOfType<BackgroundQuad>());
            // Sized to fill a 30° half-angle view at distance 80: height 2·80·tan 30° ≈ 92.38, and
            // width 9/16 of that ≈ 51.96.
            float height = 2f * 80f * Mathf.Tan(30f * Mathf.Deg2Rad);
            Assert.Equal(height, back.transform.localScale.y, 3);
            Assert.Equal(height * 9f / 16f, back.transform.localScale.x, 3);
            Color32[] colors = back.GetComponent<MeshFilter>().mesh.colors32;
            // Vertex 1 carries the background colour, and vertex 0 is darker, which makes the
            // gradient.
            Assert.Equal((Color32)ColorScheme.GetColor(ColorType.Background), colors[1]);
            Assert.True(colors[0].r + colors[0].g + colors[0].b < colors[1].r + colors[1].g + colors[1].b);

            Mesh flag = Assert.Single(UnityEngine.Object.FindObjectsOfType<Flag>()).GetComponent<MeshFilter>().mesh;
            // A flag vertex must move within 0.2 s, showing the flag waves.
            float z = flag.vertices[3].z;
            Wait(0.2f);
            Assert.NotEqual(z, flag.vertices[3].z);

            Play();
            Sink();
            Wait(0.1f);
            // Right after the sink, some confetti must be flying faster than 3 units per second.
            Assert.Contains(scene.particleManager.GetComponentsInChildren<ConfettiParticle>(), p => Get<Vector3>(p, "_vel").magnitude > 3f);
            Wait(6f);
            ConfettiParticle[] all = scene.particleManager.GetComponentsInChildren<ConfettiParticle>(true);
            ConfettiParticle[] active = scene.particleManager.GetComponentsInChildren<ConfettiParticle>();
            // About 70 a second for 7 seconds, with lives of 1 to 3 seconds, from a pool that reuses them.
            Assert.InRange(all.Length, 100, 300);
            // Some pooled particles have expired and are inactive.
            Assert.True(active.Length < all.Length);
        }

        [Fact]
        public void MenusSlideFadeAndAnimateTheirItems()
        {
            Start();
            // Touching to play must start the title letters turning. It must slide the second
            // moving word, "TOUCH TO PLAY", down off its place within 0.1 s and deactivate it by
            // 0.6 s.
            MovingLetter letter = UnityEngine.Object.FindObjectsOfType<MovingLetter>()[0];
            Quaternion rotation = letter.transform.localRotation;
            Transform play = scene.menus[0].GetComponentsInChildren<MovingWord>()[1].transform;
            Run("down 540 500");
            Run("up 540 500");
            Wait(0.1f);
            Assert.NotEqual(rotation, letter.transform.localRotation);
            Assert.InRange(play.position.y, -600f, 399f);
            Wait(0.5f);
            Assert.False(play.gameObject.activeInHierarchy);

            Transform hand = Get<Transform>(scene.menus[1].GetComponentsInChildren<PlayerInstructions>()[0], "_hand");
            float handX = hand.localPosition.x;
            Slider bar = scene.menus[1].GetComponentsInChildren<Slider>()[0];
            // Jumping the ball down the track must animate the hint hand and raise the progress
            // bar gradually: 0.01–0.2 after 0.1 s, then 0.3–0.5 after two more seconds.
            ball.Init(new Vector3(-7.5f, 0.5f, 17.5f));
            Wait(0.1f);
            Assert.NotEqual(handX, hand.localPosition.x);
            Assert.InRange(bar.value, 0.01f, 0.2f);
            Wait(2f);
            Assert.InRange(bar.value, 0.3f, 0.5f);

            Drop();
            RadialProgressBar countdown = scene.menus[4].GetComponentsInChildren<RadialProgressBar>()[0];
            float counted = countdown.progress;
            Wait(0.5f);
            // The revive countdown in menus[4] rises by about 0.1 each half second, which is about
            // 0.2 per second.
            Assert.InRange(countdown.progress - counted, 0.09f, 0.11f);
            Run("click SkipButton");
            Image fade = Get<FadeRect>(scene.menus[3], "_fadeRect").GetComponent<Image>();
            Label progress = Get<Label>(scene.menus[3], "_progressLabel");
            float alpha = progress.color.a;
            Wait(0.5f);
            // On the lose screen in menus[3], the fade reaches alpha 0.5 in half a second while
            // the progress label changes its alpha.
            Assert.Equal(0.5f, fade.color.a, 3);
            Assert.NotEqual(alpha, progress.color.a);

            Run("click HomeButton");
            Play();
            Shoot(0f, -20f);
            Sink();
            RewardStar star = scene.menus[2].GetComponentsInChildren<RewardStar>()[0];
            // A reward star on the win screen grows from partly scaled to full size within a
            // second.
            Assert.InRange(star.transform.localScale.x, 0.01f, 0.99f);
            Wait(1f);
            Assert.Equal(1f, star.transform.localScale.x, 3);
        }

        /// <summary>
        /// Uses components away from the game flow, setting their private speeds through
        /// GameScene.Set, which returns the component so calls can follow on it.
        /// </summary>
        [Fact]
        public void OfferedComponentsWorkForTheirCallers()
        {
            Start();
            var target = new GameObject("Target").transform;
            var follower = new GameObject("Follower");
            follower.transform.position = new Vector3(0f, 5f, -5f);
            var follow = GameScene.Set(follower.AddComponent<TargetFollow>(), "_lerpSpeed", 5f);
            follow.SetTarget(target);
            target.position = new Vector3(10f, 0f, 0f);

            var camera = new GameObject("Camera");
            camera.AddComponent<Camera>();
            var place = GameScene.Set(camera.AddComponent<PlaceToShowBounds>(), "_lerpSpeed", 5f);
            place.PlaceToShow(new Bounds(new Vector3(3f, 0f, 3f), new Vector3(4f, 4f, 4f)));

            var score = new GameObject("Score").AddComponent<ScoreLabel>();
            GameScene.Set(score, "_text", score.gameObject.AddComponent<Text>());
            GameScene.Set(score, "_scoreAdd", 100f);
            score.score = 50;
            Wait(0.1f);
            Assert.InRange(int.Parse(score.text), 2, 49);

            Wait(3f);
            // The follower keeps the offset it had from the target when SetTarget was called. Once
            // the target moves to (10, 0, 0), the follower ends at (10, 5, -5).
            Assert.True((follower.transform.position - new Vector3(10f, 5f, -5f)).magnitude < 0.05f);
            // To show bounds centred at (3, 0, 3) with sides of 4, the camera settles at (3, 10,
            // 3), looking straight down.
            Assert.True((camera.transform.position - new Vector3(3f, 10f, 3f)).magnitude < 0.05f);
            Assert.True((camera.transform.forward - Vector3.down).magnitude < 0.01f);
            // The label counts up over time, showing a value between 2 and 49 after 0.1 s, and
            // ends at 50. SetScoreImmediate skips the count.
            Assert.Equal("50", score.text);
            score.SetScoreImmediate(7);
            Assert.Equal("7", score.text);
        }

        [Fact]
        public void AdManagerLoadsCountsDownAndReportsAds()
        {
            Start();
            AdManager ads = scene.adManager;
            var events = new List<string>();
            ads.onEvent.AddListener(data => events.Add(data.adType + " " + data.eventType));
            // A rewarded ad may show at once. An interstitial may only show after about 30 s, and
            // showing one restarts that wait.
            Assert.True(ads.ShouldShowAd(AdType.Rewarded));
            Assert.False(ads.ShouldShowAd(AdType.Interstitial));
            Wait(30.1f);
            Assert.True(ads.ShouldShowAd(AdType.Interstitial));

            ads.Show(AdType.Interstitial);
            Assert.False(ads.ShouldShowAd(AdType.Interstitial));
            ads.Show(AdType.Rewarded);
            ads.Show(AdType.Rewarded);
            ads.OnRewardedFailedToLoad(null, new AdFailedToLoadEventArgs());
            string[] rewarded = { "Rewarded AdShown", "Rewarded AdFinished", "Rewarded AdClosed" };
            // Each interstitial reports shown and closed, and each rewarded ad reports shown,
            // finished and closed. A load failure reports "Rewarded AdFailed", nine events in all.
            Assert.Equal(new[] { "Interstitial AdShown", "Interstitial AdClosed" }.Concat(rewarded).Concat(rewarded).Append("Rewarded AdFailed"), events);

            // A scene loaded again leaves the old ad manager deaf.
            Load(GameScene.Name);
            scene.adManager.Show(AdType.Rewarded);
            // The new scene's ad manager does not reach the old listener, so the count stays at
            // nine.
            Assert.Equal(9, events.Count);
        }

        [Fact]
        public void DebugFieldsResetDataAndOverrideTheLevel()
        {
            // Registers a "Debug" scene whose builder sets the level manager's reset and override
            // fields, fixing the level at 4.
            UnityEngine.SceneManagement.SceneManager.Register("Debug", () =>
            {
                LevelManager levelManager = new GameScene().levelManager;
                GameScene.Set(levelManager, "_resetData", true);
                GameScene.Set(levelManager, "_overrideLevel", true);
                GameScene.Set(levelManager, "_overrideLevelNumber", 4);
            });
            PlayerPrefs.SetInt("__level__", 3);
            PlayerPrefs.SetInt("__strokes_level_2__", 3);
            PlayerPrefs.Save();
            Load("Debug");

            // Reset wipes the seeded level and strokes, leaving only level 1 saved. The menu still
            // opens at the override level 4, with its next arrow off.
            Assert.Equal(new[] { "__level__=1" }, File.ReadAllLines(PlayerPrefs.FileName));
            Assert.Contains("LEVEL 4 | [PrevLevelButton] | [NextLevelButton off]", Line("MainMenu"));
        }
    }
}
