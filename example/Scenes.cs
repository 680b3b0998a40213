/*
 * Fills Engine.Scenes with one builder for each build index: 0 is the splash, 43 a splash message,
 * 42 the main menu, 1 to 40 one shared level layout and 41 the end screen. Register has to run
 * before the first load, because Engine.Load looks the builder up by index and logs an error when
 * none is there. Each builder runs while the engine is building, creates GameObjects through Obj
 * and fills the game scripts' public fields, directly or by reflection through Children and
 * Labels. Objects made through Prefab are taken out of the scene by Engine.Asset and serve only as
 * templates.
 */
using UnityEngine;
using UnityEngine.UI;

// Builds each scene that the scripts load, by build index, with every field the scripts use. Art is left blank.
public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes[0] = () => Obj("Splash").AddComponent<SplashScreenAuto>();
        // NoddingSplash is a separate root object, not a child of SplashMessage, so Load wakes it
        // on its own once the builder returns.
        Engine.Scenes[43] = () => Obj("SplashMessage").AddComponent<SplashMessageBehaviour>().NoddingSplash = Obj("NoddingSplash");
        Engine.Scenes[42] = MainMenu;
        for (int n = 1; n <= 40; n++)
        {
            // Copies the loop variable so each lambda keeps its own level; capturing n itself
            // would give every builder the variable's final value, 41.
            int level = n;
            Engine.Scenes[n] = () => Level(level);
        }
        Engine.Scenes[41] = () => Obj("TheEnd").AddComponent<TheEndBehaviour>();
    }

    static void MainMenu()
    {
        var main = Obj("MainMenu");
        main.AddComponent<AudioSource>();
        var menu = main.AddComponent<StartMenuBehaviour>();
        menu.ForwardClip = Clip("Forward");
        menu.HoverClip = Clip("Hover");
        menu.BackClip = Clip("Back");
        menu.StartGame = Clip("StartGame");
        menu.CampaignPanel = Obj("CampaignPanel", active: false);
        menu.CreditsScreen = Obj("CreditsScreen", active: false);
        menu.CampaignStartBttn = Button("CampaignStartBttn", menu.CampaignPanel, 0, 1, "CampaignContinueText", "New Game");
        // The continue label is the Text that Button made under the start button, so the script's
        // field and the button's visible label are one object.
        menu.CampaignContinueText = menu.CampaignStartBttn.GetComponentInChildren<Text>();
        menu.CampaignLvlSlctBttn = Button("CampaignLvlSlctBttn", menu.CampaignPanel, 0, 0, "CampaignLvlSlctText", "Select Level");
        menu.ChallengeModeButton = Button("ChallengeModeButton", main, 0, -1, "ChallengeModeText", "Challenge");

        var selection = menu.LevelSelectionScreen = Obj("LevelSelectionScreen", active: false);
        var screens = selection.AddComponent<ScreenLevelSelectBehaviour>();
        // Eight screens match the loop below, which makes Screen1 to Screen8.
        screens.MaxScreens = 8;
        screens.MainMenuObj = main;
        GameObject campaignFooter = Obj("CampaignFooter", parent: selection, active: false),
            challengeFooter = Obj("ChallengeFooter", parent: selection, active: false),
            freePlayFooter = Obj("FreePlayFooter", parent: selection, active: false);
        for (int s = 1; s <= 8; s++)
        {
            var screen = Obj("Screen" + s, parent: selection);
            // ScreenLevelSelectBehaviour needs public instance fields Screen1 to Screen8: GetField
            // sees only public members and returns null for any other name, and SetValue then
            // throws.
            typeof(ScreenLevelSelectBehaviour).GetField("Screen" + s).SetValue(screens, screen);
            // Screen s holds levels s*5-4 to s*5; for s = 3 that is levels 11 to 15, so the eight
            // screens cover levels 1 to 40, the indices of the level builders.
            for (int n = s * 5 - 4; n <= s * 5; n++)
            {
                var tile = Obj("Level" + n, parent: screen).AddComponent<LevelSelectScreenBehaviour>();
                tile.LevelToLoad = n;
                Children(tile, "Level" + n, "LockedOverlay", "GoldMedal", "SilverMedal", "BronzeMedal");
                Labels(tile, "Level" + n, "ThrustGoldText", "ThrustSilverText", "ThrustBronzeText", "OrbitGoldText", "OrbitSilverText", "OrbitBronzeText");
                (tile.ThrustGold, tile.ThrustSilver, tile.ThrustBronze, tile.OrbitGold, tile.OrbitSilver, tile.OrbitBronze) = (1, 2, 3, 0, 1, 2);
                (tile.CampaignFooter, tile.ChallengeFooter, tile.FreePlayFooter) = (campaignFooter, challengeFooter, freePlayFooter);
            }
        }

        // Each builder makes its own music object, because Load destroys every object of the
        // previous scene.
        Music();
        Obj("Title").AddComponent<SlowlyRotate>().RotateSpeed = 0.2f;
        Obj("Cursor").AddComponent<MouseCursor>().MouseCursorText = new Texture { name = "CursorTexture", width = 32, height = 32 };
    }

    // One layout for every level; the numbers are the same in all of them.
    static void Level(int n)
    {
        // With the camera at x 0, y 0, ScreenToWorldPoint maps pixel (800, 450) to world (0, 0),
        // and the view spans x -8 to 8 and y -4.5 to 4.5.
        var camera = Obj("Main Camera", 0, 0);
        // Camera.main looks for an active object with this tag that has a Camera, and the Camera
        // is only added further down, where PlayerMovement also gets it.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        // The hazards come before the player, so their scripts hear of a contact first.
        var holder = Obj("LaserHolder", -6, -3);
        // The laser and its two end markers are children of LaserHolder, with the top one unit
        // above the laser and the bottom one unit below it, all at x -6.
        var laserObj = Obj("Laser", -6, -3, holder);
        laserObj.tag = "Laser";
        laserObj.AddComponent<LineRenderer>();
        laserObj.AddComponent<EdgeCollider2D>().isTrigger = true;
        var laser = laserObj.AddComponent<LaserLineBehaviour>();
        laser.TopObject = Obj("LaserTop", -6, -2, holder);
        laser.BottomObject = Obj("LaserBottom", -6, -4, holder);
        (laser.StartDelay, laser.CycleTime, laser.OnTime) = (5, 2, 1);
        laser.PlayerDeathByLaser = Clip("LaserDeath");

        var fusion = Obj("FusionBlock", -6, 3);
        // Circle's last argument sets isTrigger: false gives a solid body such as this block,
        // while true gives a trigger area, as for the finish, the no-placement zone and the orbit.
        Circle(fusion, 0.5f, false);
        fusion.AddComponent<FusionBlockBehaviour>().PlayerDeathByFusion = Clip("FusionDeath");
        Circle(Obj("SimpleBlock", -7.5f, 0, tag: "SimpleBlock"), 0.5f, false);
        Circle(Obj("NoPlacement", -2, 3, tag: "NonPlacementZone"), 1, true);
        var finish = Obj("Finish", 6, 0);
        Circle(finish, 0.5f, true);
        finish.AddComponent<FinishLevel>();

        var turretObj = Obj("Turret", 7, 0);
        // Setting transform.up to (-1, 0, 0) turns the turret toward negative x, the side where
        // the player starts at x -6.
        turretObj.transform.up = new Vector3(-1, 0, 0);
        turretObj.AddComponent<AudioSource>();
        var turret = turretObj.AddComponent<TurretBehaviour>();
        (turret.StartDelay, turret.TimeBetweenShots, turret.TurretFireSound) = (10, 3, Clip("TurretFire"));
        // The projectile template sits 0.8 units in front of the turret, at x 6.2 against the
        // turret's 7, facing the same way.
        turret.Projectile = Shot(turretObj, 6.2f, 0, -1, 0);
        var tripleObj = Obj("TripleTurret", 7, -3);
        tripleObj.transform.up = new Vector3(-1, 0, 0);
        tripleObj.AddComponent<AudioSource>();
        var triple = tripleObj.AddComponent<TripleTurretBehaviour>();
        (triple.StartDelay, triple.TimeBetweenShots, triple.TurretFireSound) = (10, 3, Clip("TurretFire"));
        triple.Projectile = Shot(tripleObj, 6.2f, -3, -1, 0);
        // The side shots start half a unit above and below the middle one and point about 20
        // degrees either side of straight left, since (-0.94, 0.34) is roughly (-cos 20°, sin
        // 20°).
        triple.Projectile2 = Shot(tripleObj, 6.3f, -2.5f, -0.94f, 0.34f);
        triple.Projectile3 = Shot(tripleObj, 6.3f, -3.5f, -0.94f, -0.34f);

        var player = Obj("Player", -6, 0, tag: "Player");
        player.AddComponent<Rigidbody2D>();
        Circle(player, 0.5f, false);
        player.AddComponent<SpriteRenderer>().bounds = new Bounds { extents = new Vector3(0.5f, 0.5f, 0) };
        player.AddComponent<Animator>();
        var movement = player.AddComponent<PlayerMovement>();
        (movement.Force, movement.MaxVelocity, movement.OrbitStrength) = (1000, 6, 500);
        movement.MainCamera = camera.AddComponent<Camera>();
        Obj("LaserDeathEffect", -6, 0, player).AddComponent<ParticleSystem>();
        movement.Trail = Obj("Trail", -6, 0, player).AddComponent<ParticleSystem>();
        movement.OrbitAudioSorce = player.AddComponent<AudioSource>();
        movement.OrbitAudioSorce.clip = Clip("OrbitHum");
        // A looping source keeps isPlaying true past its clip's length until Stop is called.
        movement.OrbitAudioSorce.loop = true;
        movement.PlayerBounceSource = player.AddComponent<AudioSource>();
        (movement.PlayerBounce, movement.PlayerBounce2) = (Clip("Bounce1"), Clip("Bounce2"));
        movement.FusionFlash = Obj("FusionFlash", active: false);

        // At y -20 the thrust object starts well below the view, which ends at y -4.5.
        var thrustObj = Obj("ThrustObj", 0, -20);
        thrustObj.AddComponent<AudioSource>();
        thrustObj.AddComponent<LineRenderer>();
        thrustObj.AddComponent<ParticleSystem>();
        Circle(thrustObj, 0.3f, true);
        var thrust = thrustObj.AddComponent<ThrustBehavior>();
        (thrust.Player, thrust.MaxLength) = (player, 2);
        (thrust.PlaceThrustSound, thrust.ApplyThrustSound, thrust.MissThrustSound) = (Clip("PlaceThrust"), Clip("ApplyThrust"), Clip("MissThrust"));
        thrust.ThrustBgSource = Obj("ThrustBackground", 0, -20, thrustObj).AddComponent<AudioSource>();
        thrust.ThrustBgSource.clip = Clip("ThrustHum");
        thrust.ThrustBgSource.loop = true;
        thrust.StartParticleEffect = Prefab("ThrustStart").AddComponent<ParticleSystem>();

        var pointer = Obj("Pointer");
        Circle(pointer, 0.1f, true);
        pointer.AddComponent<Rigidbody2D>();
        pointer.AddComponent<PlacementCheck>();

        var ui = Obj("LevelCompleteUI", active: false);
        ui.AddComponent<AudioSource>();
        var complete = ui.AddComponent<LevelCompleteManager>();
        // With an empty prefix each child's name equals its field name, so LevelCompleteManager
        // needs a public field able to hold a GameObject for each of these sixteen names.
        Children(complete, "", "SucessText", "FailureText", "ChallengeModeSucessText", "ChallengeFailText", "FreeplaySucessText",
            "FreeplayFailText", "BronzeMedal", "SilverMedal", "GoldMedal", "DropShadow", "StoryModeBttns", "FreeChllgnBttns",
            "ChallengeModeGUI", "StoryModeGUI", "FreePlayGUI", "NewHighScoreText");
        Labels(complete, "", "UserThrust", "UserOrbit", "UserTime", "BestThrust", "BestOrbit", "BestTime");
        complete.nextLevelButton = Button("NextLevelButton", ui, 0, 0, "NextLevelText", "Next Level");
        Options(ui);

        var orbit = Prefab("Orbit");
        orbit.tag = "OrbitObj";
        orbit.AddComponent<PlayerOrbit>();
        Circle(orbit, 1.5f, true);
        var explosion = Prefab("Explosion").AddComponent<ParticleSystem>();

        var controller = Obj("GameController").AddComponent<GameController>();
        (controller.Player, controller.ThrustObj, controller.Orbit, controller.PlayerExplosionPS) = (player, thrustObj, orbit, explosion);
        controller.LevelCompleteUIObj = ui;
        Labels(controller, "", "TargetThrustText", "TargetOrbitText", "CurrentThrustText", "CurrentOrbitText");
        controller.PauseMenu = Obj("PauseMenu", active: false);
        controller.PauseMenu.AddComponent<AudioSource>();
        Options(controller.PauseMenu);
        // GameController must have public Text fields with exactly these four names, or GetField
        // returns null.
        foreach (var name in new[] { "PauseThrustSilver", "PauseThrustGold", "PauseOrbitSilver", "PauseOrbitGold" })
            typeof(GameController).GetField(name).SetValue(controller, Obj(name, parent: controller.PauseMenu).AddComponent<Text>());
        controller.FailSplash = Obj("FailSplash", active: false);
        controller.SucessSplash = Obj("SucessSplash", active: false);

        // Every level has the same targets: at most 3 thrusts and 2 orbits, silver at 2 and 1,
        // gold at 1 and 0; NextLevel is n + 1, so level 40 leads to the end screen at 41.
        var info = Obj("LevelInfo").AddComponent<LevelInfo>();
        (info.CurrentLevel, info.NextLevel, info.MaxThrusts, info.MaxOrbits) = (n, n + 1, 3, 2);
        (info.ForSilverT, info.ForSilverO, info.ForGoldT, info.ForGoldO) = (2, 1, 1, 0);

        Music();
        // AddComponent returns the LineRenderer, whose gameObject is the Line object, so
        // lineRenderScal goes on that same object.
        Obj("Line").AddComponent<LineRenderer>().gameObject.AddComponent<lineRenderScal>();
    }

    // The replay, next level and main menu buttons of the level complete screen and the pause menu.
    static void Options(GameObject screen)
    {
        var options = screen.AddComponent<LevelCompleteOptions>();
        (options.ForwardClip, options.HoverClip, options.BackClip) = (Clip("Forward"), Clip("Hover"), Clip("Back"));
        // The loading screen is an inactive child of the screen passed in, so the level complete
        // screen and the pause menu each have their own.
        options.LoadingScreen = Obj("LoadingScreen", parent: screen, active: false);
    }

    static void Music()
    {
        var music = Obj("Music");
        music.AddComponent<AudioSource>();
        // Lengths are in seconds: mixes of 60 and 180 and short pieces of 3 and 4.
        var sounds = music.AddComponent<SoundManager>();
        (sounds.ShortMix, sounds.LongMix, sounds.Short1, sounds.Short2) = (Clip("ShortMix", 60), Clip("LongMix", 180), Clip("Short1", 3), Clip("Short2", 4));
    }

    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // Objects are not woken here: Wake returns at once while the engine is building, and Load
        // wakes the root objects, and through them their children, after the builder returns.
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name)
    {
        // Obj creates the object like any other scene object; Engine.Asset then drops it from the
        // engine's object list and flags it as an asset.
        var prefab = Obj(name);
        Engine.Asset(prefab);
        return prefab;
    }

    /// <summary>
    /// Clips default to half a second, which is how long AudioSource.isPlaying stays true after
    /// Play unless the source loops.
    /// </summary>
    static AudioClip Clip(string name, float length = 0.5f) => new AudioClip { name = name, length = length };

    static void Circle(GameObject go, float radius, bool trigger)
    {
        var circle = go.AddComponent<CircleCollider2D>();
        (circle.radius, circle.isTrigger) = (radius, trigger);
    }

    static Button Button(string name, GameObject parent, float x, float y, string textName, string text)
    {
        var button = Obj(name, x, y, parent).AddComponent<Button>();
        Obj(textName, x, y, button.gameObject).AddComponent<Text>().text = text;
        return button;
    }

    // A turret's inactive projectile template, facing the given way.
    static GameObject Shot(GameObject turret, float x, float y, float upX, float upY)
    {
        // The template is inactive, so it takes no part in the frame's script calls, and as the
        // turret's child it is destroyed with the turret's scene.
        var shot = Obj("Projectile", x, y, turret, active: false);
        shot.transform.up = new Vector3(upX, upY, 0);
        shot.AddComponent<Rigidbody2D>();
        Circle(shot, 0.2f, false);
        var projectile = shot.AddComponent<ProjectileBehaviour>();
        (projectile.InitialForce, projectile.LifeTime, projectile.Bounces, projectile.BounceNumber) = (250, 3, true, 2);
        return shot;
    }

    // Fills the script's GameObject fields of these names with inactive children of the same names.
    static void Children(Component owner, string prefix, params string[] fields)
    {
        // Each name must be a public instance field able to hold a GameObject; for the level 7
        // tile, the field GoldMedal gets a child named Level7GoldMedal.
        foreach (var field in fields)
            owner.GetType().GetField(field).SetValue(owner, Obj(prefix + field, parent: owner.gameObject, active: false));
    }

    // Fills the script's Text fields of these names with child Texts of the same names.
    static void Labels(Component owner, string prefix, params string[] fields)
    {
        // The same field rule holds, but these Text children stay active; for the level 7 tile,
        // OrbitGoldText gets Level7OrbitGoldText.
        foreach (var field in fields)
            owner.GetType().GetField(field).SetValue(owner, Obj(prefix + field, parent: owner.gameObject).AddComponent<Text>());
    }
}
