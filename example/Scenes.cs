using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in place of Unity's scene files, calls buttons as a click would,
/// and prints what the loaded scene shows in place of the renderer.
/// </summary>
public static class Scenes
{
    public const float frameTime = 0.02f;
    public static int loaded;

    // Scene 0, the menu.
    public static Animation screen;
    public static CustomizeCharManager customize;

    // Scene 1, the play scene.
    public static Wave wave;
    public static Player player;
    public static GameObject gameOverPanel;

    public static void Build(int index)
    {
        loaded = index;
        if (index == 0)
        {
            var menu = new GameObject("Menu");
            menu.AddComponent<UI>();
            screen = menu.AddComponent<Animation>();
            var controller = new GameObject("Controller").AddComponent<Controller>();
            controller.skin = new Material();
            controller.body = new Material();
            controller.hair = new Material();
            customize = new GameObject("CustomizeCharManager").AddComponent<CustomizeCharManager>();
            customize.hairM = Materials(3);
            customize.mTshirt = Materials(6);
            customize.skinColor = Materials(3);
            customize.hair = Part("hair", null);
            customize.body = Part("body", null);
            customize.skin = Part("skin", null);
            return;
        }
        var crowd = new GameObject("Crowd").AddComponent<Crowd>();
        crowd.maleFan = Fan();
        crowd.tex = Enumerable.Range(0, 9).Select(i => new Texture { name = "shirt" + i }).ToArray();

        var playerObject = new GameObject("Player");
        player = playerObject.AddComponent<Player>();
        Part("malesitting", playerObject);
        Part("male_standing", playerObject).SetActive(false);
        player.thisBody = Part("body", playerObject);
        player.thisHair = Part("hair", playerObject);
        player.thisSkin = Part("skin", playerObject);

        wave = new GameObject("Wave").AddComponent<Wave>();
        wave.amk = playerObject;
        wave.gameOverCanvas = new GameObject("GameOverCanvas");
        gameOverPanel = Part("GameOverPanel", wave.gameOverCanvas);
        gameOverPanel.SetActive(false);
        wave.comboMultiply = new GameObject("ComboMultiply").AddComponent<Text>();
        new GameObject("GameOverButtons").AddComponent<UI>();
    }

    static Material[] Materials(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Material()).ToArray();
    }

    /// <summary>An object with a renderer of its own material, as a child of parent when there is one.</summary>
    static GameObject Part(string name, GameObject parent)
    {
        var part = new GameObject(name);
        part.AddComponent<Renderer>().sharedMaterial = new Material();
        part.transform.parent = parent?.transform;
        return part;
    }

    /// <summary>
    /// The fan prefab: untagged on layer 0, with a collider and four poses (0 seated, 1 half seated,
    /// 2 half up, 3 standing), each with one child holding a renderer of the one shared material.
    /// </summary>
    static GameObject Fan()
    {
        var fan = new GameObject("maleFan");
        fan.AddComponent<Collider>();
        var material = new Material();
        for (var pose = 0; pose < 4; pose++)
        {
            var poseObject = new GameObject("pose" + pose);
            poseObject.transform.parent = fan.transform;
            poseObject.SetActive(pose == 0);
            var mesh = new GameObject("mesh");
            mesh.AddComponent<Renderer>().sharedMaterial = material;
            mesh.transform.parent = poseObject.transform;
        }
        return fan;
    }

    /// <summary>Calls the public method of that name on the first behaviour that has one, as a button's click would.</summary>
    public static bool Click(string button)
    {
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            var method = behaviour.GetType().GetMethod(button, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, System.Type.EmptyTypes);
            if (method != null && method.ReturnType == typeof(void))
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
                return true;
            }
        }
        return false;
    }

    public static string View()
    {
        if (loaded == 0)
        {
            return $"screen {screen.played ?? "start"} | hair {Colour(customize.hair)} body {Colour(customize.body)} skin {Colour(customize.skin)} | gender {(customize.gender ? "male" : "female")}";
        }
        var standing = player.transform.FindChild("male_standing").gameObject.activeSelf;
        return $"top {Row(wave.crowdTop)}\nmid {Row(wave.crowdMid)}\nbot {Row(wave.crowdBot)}\n"
            + $"lane {new[] { "top", "mid", "bot" }[player.GetLane()]} | combo {wave.comboMultiply.text} | {(standing ? "standing" : "sitting")}"
            + $" | group {player.GetArray().Length - 1} | game over {(gameOverPanel.activeSelf ? "yes" : "no")}\n"
            + $"player hair {Colour(player.thisHair)} body {Colour(player.thisBody)} skin {Colour(player.thisSkin)}";
    }

    static string Colour(GameObject part)
    {
        return part.GetComponent<Renderer>().sharedMaterial.color.ToString();
    }

    /// <summary>A column shows the pose of its first spectator other than the player, P for the player alone, . for nobody.</summary>
    public static string Row(System.Collections.Generic.List<GameObject[]> row)
    {
        return string.Concat(row.Select(column =>
        {
            var fan = column.FirstOrDefault(member => member != null && member != player.gameObject);
            if (fan != null)
            {
                return (char)('0' + Enumerable.Range(0, 4).First(pose => fan.transform.GetChild(pose).gameObject.activeSelf));
            }
            return column.Contains(player.gameObject) ? 'P' : '.';
        }));
    }
}
