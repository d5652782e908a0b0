using System;
using System.Collections.Generic;
using System.Globalization;
using Game.Agents;
using Game.Agents.Forces;
using Game.Path;
using Game.Path.Goal;
using Game.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts the game on the engine stand-in and plays it from commands read one a line:
    /// down X Y, drag X Y, up X Y (mouse button 0 at that pixel), click NAME, wait SECONDS, screen.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output = Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
        }

        /// <summary>Registers and loads the game's scene, and runs the frame in which LevelManager starts.</summary>
        public static void Start()
        {
            GameScene.Register();
            SceneManager.LoadScene(GameScene.Name);
            Engine.RunFrames(2);
        }

        /// <summary>Runs one command and returns what it prints.</summary>
        public static string Run(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            switch (words[0])
            {
                case "down":
                case "drag":
                case "up":
                    if (words.Length != 3) break;
                    Input.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0f), words[0] != "up");
                    Engine.RunFrames(1);
                    return "";
                case "click":
                    if (words.Length != 2) break;
                    foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
                    {
                        if (button.name == words[1] && button.interactable)
                        {
                            button.OnPointerClick(new PointerEventData(EventSystem.current));
                            Engine.RunFrames(1);
                            return "";
                        }
                    }
                    return "no active button " + words[1];
                case "wait":
                    if (words.Length != 2) break;
                    Engine.RunSeconds(Number(words[1]));
                    return "";
                case "screen":
                    return Screen();
            }
            return "commands: down X Y | drag X Y | up X Y | click NAME | wait SECONDS | screen";
        }

        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>What the player sees: the open menus, the balls, the aim bar and the track.</summary>
        public static string Screen()
        {
            GameScene scene = GameScene.current;
            var lines = new List<string>();
            foreach (UIMenu menu in scene.menus)
            {
                if (menu.GetComponentsInChildren<UIItem>().Length == 0) continue;
                var parts = new List<string>();
                Describe(menu.transform, parts);
                lines.Add(menu.name + ": " + string.Join(" | ", parts));
            }
            foreach (Agent agent in scene.agentManager.agents)
            {
                lines.Add("Ball: " + agent.trans.position);
            }
            foreach (ForceRender render in UnityEngine.Object.FindObjectsOfType<ForceRender>())
            {
                Image back = null, bar = null;
                foreach (Image image in render.GetComponentsInChildren<Image>())
                {
                    if (image.name == "BarBack") back = image;
                    if (image.name == "Bar") bar = image;
                }
                if (back.fillAmount > 0f)
                    lines.Add($"Aim: {Percent(bar.fillAmount)} toward {render.transform.rotation.eulerAngles.y:F0} degrees");
            }
            var ends = new List<string>();
            GoalSegment goal = null;
            foreach (Segment segment in scene.pathManager.segments)
            {
                ends.Add(segment.end.ToString());
                goal = segment as GoalSegment ?? goal;
            }
            // Until LevelManager starts in a scene just loaded, there is no track.
            if (goal != null) lines.Add($"Track: {ends.Count} segments, ends {string.Join(" ", ends)}, hole {goal.holeMesh.holeCenter}");
            return string.Join(Environment.NewLine, lines);
        }

        private static string Percent(float f) => Math.Round(f * 100f) + "%";

        private static void Describe(Transform t, List<string> parts)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy || go.name == "Shadow") return;
            if (go.GetComponent<MovingWord>() != null)
            {
                string word = "";
                foreach (MovingLetter letter in go.GetComponentsInChildren<MovingLetter>()) word += letter.text;
                parts.Add(word);
                return;
            }
            if (go.GetComponent<UIButton>() is UIButton button)
            {
                parts.Add(button.interactable ? "[" + go.name + "]" : "[" + go.name + " off]");
                return;
            }
            if (go.GetComponent<ProgressStars>() != null)
            {
                int shown = 0;
                foreach (RewardStar star in go.GetComponentsInChildren<RewardStar>())
                {
                    if (star.transform.localScale.x > 0f) shown++;
                }
                parts.Add("stars " + shown);
            }
            if (go.GetComponent<ProgressBar>() != null) parts.Add("progress " + Percent(go.GetComponent<Slider>().value));
            if (go.GetComponent<RadialProgressBar>() is RadialProgressBar countdown) parts.Add("countdown " + Percent(countdown.progress));
            if (go.GetComponent<Text>() is Text text && text.enabled && text.text.Length > 0) parts.Add(text.text.Replace('\n', ' '));
            for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), parts);
        }
    }
}
