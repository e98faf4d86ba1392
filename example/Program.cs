/*
 * Runs the game as a console program. Main registers both scenes, queues the menu and runs one
 * frame so that it is built, then reads standard input a line at a time until the input ends. Each
 * line is split on spaces and handed to Run, which dispatches on the first word. An unknown word,
 * a stage command outside scene 1, a click that finds no method, or a missing or malformed
 * argument all print Usage. Frames advance only at the start and on wait, so most commands show
 * their effect only after a later wait, which status can then print.
 */
using System;
using System.Globalization;
using System.Linq;
using Soomla.Store;
using UnityEngine;

/// <summary>
/// The host's part: loads the scenes and feeds the player's input from typed commands, one a line.
/// </summary>
public static class Program
{
    const string Usage = "usage: level N | wait S | click NAME | move X Y Z | hit N DAMAGE [TAG] | sound TAG | buy ID | status";

    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel(0);
        // LoadLevel only records the scene, and this frame builds the menu so that it exists
        // before the first command.
        Engine.Run(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A missing word throws IndexOutOfRangeException, a bad number throws FormatException,
            // and an enemy index past the stage's list throws ArgumentOutOfRangeException; each of
            // these prints Usage and the loop goes on. Blank lines split into no words and are
            // ignored.
            try
            {
                if (words.Length > 0 && !Run(words))
                {
                    Console.WriteLine(Usage);
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    static bool Run(string[] words)
    {
        // Scene 1 is the stage; the click, move, hit and sound cases carry "when stage", so on the
        // menu they fall through to return false and Usage.
        var stage = Application.loadedLevel == 1;
        switch (words[0])
        {
            case "level":
                // The level is stored before the reload is queued; LoadLevel takes effect only in
                // the next frame, so the new stage appears after a wait.
                Preferences.Instance.Level = int.Parse(words[1]);
                Application.LoadLevel(1);
                return true;
            case "wait":
                // At 30 frames a second, wait 1.5 runs 45 frames; the cast truncates, so wait 0.02
                // (0.6 frames) runs none, and a negative time runs none.
                Engine.Run((int)(Number(words[1]) * 30));
                return true;
            case "click" when stage:
                // Looks for a public method with no parameters named exactly by the word, first on
                // GameLogic and then on LevelManager, and invokes the first one found; a name
                // found on neither returns false.
                var button = new object[] { Scenes.logic, Scenes.manager }
                    .Select(target => (target, method: target.GetType().GetMethod(words[1], Type.EmptyTypes)))
                    .FirstOrDefault(found => found.method != null);
                button.method?.Invoke(button.target, null);
                return button.method != null;
            case "move" when stage:
                // Moves the player's root; the Ch01 child that holds the player's collider keeps
                // its 1.5 upward offset, because positions are parent plus local.
                GameObject.Find("Character01").transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                return true;
            case "hit" when stage:
                // Without a TAG the shot's collider stays Untagged.
                Scenes.Hit(int.Parse(words[1]), Number(words[2]), words.Length > 3 ? words[3] : "Untagged");
                return true;
            case "sound" when stage:
                // Name prints none for a null clip, which SelectHitAudio gives for a tag with no
                // list, such as Glass in the tests.
                Console.WriteLine("shot " + Name(TPSA_Sounds.Instance.SelectRandomFxAudio()) + ", hit " + Name(TPSA_Sounds.Instance.SelectHitAudio(words[1])));
                return true;
            case "buy":
                // Has no stage guard; an unknown id raises the store's error event rather than an
                // exception, so the line still counts as handled.
                SoomlaStore.BuyMarketItem(words[1]);
                return true;
            case "status":
                Status();
                return true;
        }
        return false;
    }

    static void Status()
    {
        // Off the stage only timeScale is added, since the logic, dialogs and enemies belong to
        // scene 1.
        var line = "scene " + Application.loadedLevel + " Level " + Preferences.Instance.Level + " LevelUnlock " + Preferences.Instance.LevelUnlock;
        if (Application.loadedLevel != 1)
        {
            Console.WriteLine(line + " timeScale " + Time.timeScale);
            return;
        }
        var logic = Scenes.logic;
        var player = Scenes.manager.player;
        // Names each dialog, the next button and each storyboard whose object and parents are all
        // active.
        var shown = new[] { logic.pausedDial, logic.GameOverDial, logic.LevelCompleteDial, logic.nxtBtn, logic.pleasewait }
            .Concat(Scenes.manager.storyBoard).Where(o => o.activeInHierarchy).Select(o => o.name);
        Console.WriteLine(line + " maxen " + logic.maxen.text + " kilene " + logic.kilene.text
            + " health " + player.parent.GetComponent<TPSA_PlayerController>().Health.ToString("0.0", CultureInfo.InvariantCulture)
            + " timeScale " + Time.timeScale + " shown [" + string.Join(", ", shown) + "]");
        // The shown stage is the one whose root is active; if none is, FindIndex gives -1, the
        // array index throws IndexOutOfRangeException, and Usage follows the first line already
        // printed.
        var enemies = Scenes.enemies[Scenes.manager.Levels.FindIndex(level => level.activeSelf)];
        for (int i = 0; i < enemies.Count; i++)
        {
            dynamic enemy = enemies[i];
            var kind = enemy is EnemyScript ? "gunman" : enemy is KnifeEnemyScript ? "knife" : "sword";
            var distance = Vector3.Distance(enemies[i].transform.position, player.position);
            // An Animator that has never been played has a null state, which is printed as idle.
            Console.WriteLine(i + " " + kind + " Life " + enemy.Life + " IsDead " + enemy.IsDead + " state " + (enemies[i].GetComponent<Animator>().state ?? "idle")
                + " distance " + distance.ToString("0.0", CultureInfo.InvariantCulture));
        }
    }

    static float Number(string word)
    {
        // Invariant culture makes 1.5 parse the same under any locale; text such as abc throws
        // FormatException.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static string Name(AudioClip clip)
    {
        return clip == null ? "none" : clip.name;
    }
}
