// Does the engine's part for the game's scripts: builds the scene, runs its frames and passes on the
// player's input, one event a line, printing what each event changed.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Printed when Run returns false: the first word matches no case and no method of the listed
// scripts, or the method takes a different number of arguments than were given. A case word with
// its argument missing throws instead, and the error is printed.
const string Usage = "usage: a scene script's public method and its arguments (RightBtnPressed, ShootBtn, SetMusic 0.3, SetHealth 50 100, ...), "
    + "frames N, stars N, hit TAG, ad finished|skipped|failed, big get, big return or gameover";

// Building the scene already activates every object and runs one frame, so the first status line
// shows the state after each Awake and Start.
var scene = new GameScene();
Cannon cannon = scene.cannon;
MonoBehaviour[] scripts = { cannon, scene.audio, scene.ads, scene.health };
// flying tracks active projectiles in the order they were first seen; bigOut holds CannonPool
// projectiles taken by "big get" and not yet returned.
var flying = new List<GameObject>();
var bigOut = new List<GameObject>();
// shown is the last status printed; each later input line prints only the entries that differ from
// it.
Dictionary<string, string> shown = Status();
Console.WriteLine(string.Join(" ", shown.Select(pair => $"{pair.Key}={pair.Value}")));

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    try
    {
        // A usage line skips the status step. After an error the status is still compared, so any
        // changes made before the throw are printed.
        if (!Run(words))
        {
            Console.WriteLine(Usage);
            continue;
        }
    }
    catch (Exception error)
    {
        Console.WriteLine($"error: {error.GetType().Name}: {error.Message}");
    }
    // Projectiles deactivated by a hit or by leaving play drop out, and newly active ones join at
    // the end, so "hit" strikes the one seen last. With none flying, Last throws and an error is
    // printed.
    flying.RemoveAll(ball => !ball.activeSelf);
    flying.AddRange(Object.FindObjectsOfType<Bullet>().Select(ball => ball.gameObject).Except(flying));
    Dictionary<string, string> now = Status();
    var changed = now.Where(pair => shown[pair.Key] != pair.Value).Select(pair => $"{pair.Key}={pair.Value}").ToList();
    Console.WriteLine(changed.Count > 0 ? string.Join(" ", changed) : "no change");
    shown = now;
}

bool Run(string[] words)
{
    switch (words[0])
    {
        case "frames":
            // A count of zero or less runs no frame.
            for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
            return true;
        case "stars":
            cannon.cannonStarhitcount = int.Parse(words[1]);
            return true;
        case "hit":
            scene.Hit(flying.Last(), words[1]);
            return true;
        case "ad":
            // Case is ignored, so "finished" gives ShowResult.Finished, kept for the next ad
            // shown.
            Advertisement.SetNextResult(Enum.Parse<ShowResult>(words[1], true));
            return true;
        case "big" when words[1] == "get":
            bigOut.Add(scene.bigPool.GetCannonFromPool(cannon.actualShipPos.position, cannon.actualShipPos.rotation));
            return true;
        // Projectiles go back oldest first; with none out, bigOut[0] throws and an error is
        // printed.
        case "big" when words[1] == "return":
            scene.bigPool.ReturnObjToPool(bigOut[0]);
            bigOut.RemoveAt(0);
            return true;
        case "gameover":
            scene.game.isGameOver = true;
            return true;
        case "SetMusic" or "SetSound" when words.Length == 2:
            // The slider moves first; its binding then calls the method with the slider's value.
            (words[0] == "SetMusic" ? scene.audio.musicSlider : scene.audio.soundSlider).value = float.Parse(words[1], CultureInfo.InvariantCulture);
            // break rather than return: the loop below then invokes the same method with the same
            // word, standing in for the slider's binding.
            break;
        // Returning true still prints the status, though nothing was invoked.
        case "ShootBtn" when !cannon.shootBtn.interactable:
            // Unity's Button passes no click on while it is not interactable.
            return true;
    }
    foreach (MonoBehaviour script in scripts)
    {
        var method = script.GetType().GetMethod(words[0]);
        // The declaring-type check skips inherited members such as GetComponent, so only the
        // scripts' own methods can be called.
        if (method == null || method.DeclaringType != script.GetType()) continue;
        var parameters = method.GetParameters();
        // A name match with the wrong argument count ends the search at once, without trying the
        // later scripts.
        if (parameters.Length != words.Length - 1) return false;
        // The invariant culture reads "0.3" with a dot as the decimal mark, whatever the machine's
        // culture.
        object[] arguments = parameters.Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions lets the script's own exception reach the error line instead of a
        // TargetInvocationException.
        method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        return true;
    }
    return false;
}

Dictionary<string, string> Status()
{
    string Shown(GameObject go) => go.activeSelf ? "shown" : "hidden";
    Vector3 health = scene.health.healthBarRect.localScale;
    var status = new Dictionary<string, object>
    {
        ["compass"] = cannon.compasRot.transform.localEulerAngles.z,
        ["cannon"] = cannon.transform.localEulerAngles.z,
        ["pressedSound"] = cannon.pressedAudio.isPlaying ? "playing" : "stopped",
        ["reloadBar"] = cannon.greenBrnImg.fillAmount,
        ["shoot"] = $"\"{cannon.shootBtn.GetComponentInChildren<Text>().text}\"" + (cannon.shootBtn.interactable ? "" : "(not-interactable)"),
        ["redStars"] = cannon.redStarText.text,
        ["redSign"] = Shown(cannon.redSign),
        ["blueSign"] = Shown(cannon.blueSign),
        ["blueBar"] = cannon.blueImgSign.localScale.x,
        ["GotBlue"] = cannon.panimation.GetComponent<Animator>().GetBool("GotBlue"),
        ["muzzleFlash"] = cannon.arrowhead.childCount > 0 ? "shown" : "none",
        ["inFlight"] = flying.Count,
        ["inPool"] = GameScene.Pooled(cannon),
        ["explosions"] = GameScene.Explosions(),
        ["bigOut"] = bigOut.Count,
        ["bigInPool"] = GameScene.Pooled(scene.bigPool),
        ["clockStarted"] = scene.game.timeStarted,
        ["score"] = scene.game.scoreText.text,
        ["videoPanel"] = Shown(scene.ads.videoConfrmPanel.gameObject),
        ["videoText"] = $"\"{scene.ads.afterVideoTxt.text}\"",
        ["pausePanel"] = Shown(scene.ads.pausePanel.gameObject),
        ["pauseScore"] = scene.ads.pausePanelTradeTxt.text,
        ["musicSlider"] = scene.audio.musicSlider.value,
        ["soundSlider"] = scene.audio.soundSlider.value,
        ["musicVolume"] = scene.audio.music[0].source.volume,
        ["soundVolume"] = scene.audio.sounds[0].source.volume,
        ["playing"] = string.Join(",", scene.audio.music.Concat(scene.audio.sounds).Where(s => s.source.isPlaying).Select(s => s.audioName)),
        ["audioSetVolume"] = scene.audioSet.adsrce.volume,
        ["healthBar"] = FormattableString.Invariant($"({health.x:0.###},{health.y:0.###},{health.z:0.###})"),
    };
    // Numbers get at most three decimals, in the invariant culture: 303.33334f shows as 303.333
    // and 1f as 1. Strings ignore the format, and bools show as True or False.
    return status.ToDictionary(pair => pair.Key, pair => FormattableString.Invariant($"{pair.Value:0.###}"));
}
