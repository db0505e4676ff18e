/*
 * The example program does the engine's part for one small level (Level.Build). Each line of
 * standard input names the keys held for one frame ("D", "D Space", "E", "Mouse0"; empty: none),
 * and "xN" at its end holds them N frames. The frames run at 0.02 s each, then one line is printed:
 * the player's position, its clip, whether it is grounded, and any warning or dialogue text
 * showing.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameObject player = Level.Build(out GameObject warning, out GameObject dialogs);
        TextMeshProUGUI dialogueText = dialogs.GetComponentInChildren<TextMeshProUGUI>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var keys = new List<KeyCode>();
            int frames = 1;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (word.StartsWith("x") && int.TryParse(word.Substring(1), out int count))
                {
                    frames = count;
                }
                else if (Enum.TryParse(word, true, out KeyCode key))
                {
                    keys.Add(key);
                }
                else
                {
                    Console.WriteLine("unknown key: " + word);
                }
            }
            Input.Hold(keys.ToArray());
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame(0.02f);
            }
            Vector3 position = player.transform.position;
            string text = warning.activeSelf ? warning.GetComponent<TextMeshProUGUI>().text : "";
            if (dialogueText.enabled)
            {
                text += dialogueText.text;
            }
            Console.WriteLine($"x {position.x:0.00} y {position.y:0.00} clip {player.GetComponent<Animator>().state} grounded {player.GetComponent<PlayerGo>()._isGrounded} {text}");
        }
    }
}
