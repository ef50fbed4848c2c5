/*
 * Builds one of several quest maps, chosen by the active scene's name. Farm and Snow have their
 * own start spot, prey and quests. Jungle has its own quests and race, and any other name gets a
 * single FreeMode quest with Jungle's start and prey. One GamePlay receives, in order: the player
 * with its look components, the mate and cub spots, the HUD and panels, the food and animal spots,
 * the prey templates and finally the quests. Mate, cub, food, animal, den and race positions are
 * offsets from the start, so moving a map's start moves them too.
 */
using MalbersAnimations;
using MalbersAnimations.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static GamePlay;

public static partial class Scenes
{
    /// <summary>Jungle, Farm, Snow and FreeMode: one builder, each map with its own quests and start spot.</summary>
    static void QuestMap()
    {
        Audio();
        string mapName = SceneManager.GetActiveScene().name;
        // Farm and Snow have fixed starts; Jungle and any other name share (300, 2.65, 800), which
        // the offsets below build on.
        Vector3 start = mapName == "Farm" ? new Vector3(-40, 37.3f, 430) : mapName == "Snow" ? new Vector3(340, 14.9f, 95) : new Vector3(300, 2.65f, 800);
        var gp = Add<GamePlay>("GamePlay");
        gp.mainCam = MainCamera().gameObject;
        Add<Camera>("ViewCamera", null, false);
        var marker = Obj("StartPosition");
        marker.tag = "Position";
        marker.transform.position = start;
        // The start marker is tagged Position and faces 90 degrees about y.
        marker.transform.rotation = Quaternion.Euler(0, 90, 0);

        var player = gp.player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<Animal>();
        player.AddComponent<MalbersInput>();
        player.AddComponent<BoxCollider>();
        player.AddComponent<PlayerHealth>();
        var pc = player.AddComponent<PlayerController>();
        pc.hungerSpeed = 0.2f;
        pc.pointingArrow = Obj("PointingArrow", player.transform, false);
        Add<LookAtStraight>("Arrow", pc.pointingArrow.transform);
        // The particle position is a child of the player but is stored on GamePlay, not on the
        // controller.
        gp.playerParticlPos = Obj("ParticlePos", player.transform).transform;
        var look = player.AddComponent<PlayerCustomization>();
        // There are thirteen default and thirteen blending values, the same count as the
        // blend-shape arrays given to each mesh below.
        look.defaultValues = new float[13];
        look.blendingValues = new float[13];
        var materials = player.AddComponent<MaterialChanger>();
        var meshes = player.AddComponent<ActiveMeshes>();
        var shapes = player.AddComponent<BlendShapes>();
        // Each slot lists its choices in order: each body has a shown and a hidden form, and
        // glasses and hats start with a No choice at index 0.
        string[][] slots = { new[] { "Body1", "NoBody1" }, new[] { "Body2", "NoBody2" }, new[] { "NoGlasses", "Glasses1", "Glasses2" }, new[] { "NoHat", "Hat1", "Hat2" } };
        foreach (var names in slots)
        {
            var slot = new ActiveSMesh { meshes = new GameObject[names.Length] };
            for (int i = 0; i < names.Length; i++) slot.meshes[i] = Obj(names[i], player.transform);
            meshes.Meshes.Add(slot);
        }
        // Renderers go on the first choice of each body slot and on Eyes. All three get blend
        // shapes, but Eyes gets no materials; Body1, for example, gets Body1 Fur, Body1 Spots and
        // Body1 Dark.
        foreach (var part in new[] { meshes.Meshes[0].meshes[0], meshes.Meshes[1].meshes[0], Obj("Eyes", player.transform) })
        {
            var skin = part.AddComponent<SkinnedMeshRenderer>();
            shapes.Shapes.Add(new MeshBlendShapes { mesh = skin, blendShapes = new float[13] });
            if (part.name != "Eyes") materials.materialList.Add(new MaterialItem { mesh = skin, materials = new[] { new Material(part.name + " Fur"), new Material(part.name + " Spots"), new Material(part.name + " Dark") } });
        }
        gp.Mate = Obj("Mate", null, false);
        gp.Cub = Obj("Cub", null, false);
        gp.matePos = Obj("MatePos").transform;
        // The mate and cub spots sit 3 units either side of the start on x.
        gp.matePos.position = start + new Vector3(3, 0, 0);
        gp.cubPos = Obj("CubPos").transform;
        gp.cubPos.position = start + new Vector3(-3, 0, 0);

        var canvas = Canvas();
        var stats = Obj("Stats", canvas).transform;
        Add<Image>("ImgHealthBar", stats);
        Add<Image>("ImgStaminaBar", stats);
        pc.hungerBar = Add<Image>("ImgHungerBar", stats);
        gp.map = Obj("map", canvas);
        Add<Canvas>("MapCanvas", gp.map.transform);
        gp.pnlMain = Obj("pnlMain", canvas, false);
        var main = gp.pnlMain.transform;
        gp.txtCash = Label("txtCash", main);
        gp.pnlQuest = Obj("pnlQuest", main);
        gp.pnlQuest.AddComponent<Animator>();
        var quest = gp.pnlQuest.transform;
        gp.questIns = Obj("questIns", quest, false);
        gp.txtIns = Label("txtIns", gp.questIns.transform);
        // Builds one quest item slot with its icon, count and total texts, and hands them back
        // through out parameters straight into GamePlay's fields.
        GameObject Item(int n, out Image icon, out Text count, out Text total)
        {
            var item = Obj("item" + n, quest, false);
            icon = Add<Image>("icon" + n, item.transform);
            count = Label("txtCount" + n, item.transform);
            total = Label("txtTotal" + n, item.transform);
            return item;
        }
        gp.item1 = Item(1, out gp.icon1, out gp.txtCount1, out gp.txtTotal1);
        gp.item2 = Item(2, out gp.icon2, out gp.txtCount2, out gp.txtTotal2);
        gp.item3 = Item(3, out gp.icon3, out gp.txtCount3, out gp.txtTotal3);
        gp.imgTime = Obj("imgTime", main, false);
        gp.txtTime = Label("txtTime", gp.imgTime.transform);
        gp.imgCheckPoints = Obj("imgCheckPoints", main, false);
        gp.txtCountCheckpoints = Label("txtCountCheckpoints", gp.imgCheckPoints.transform, "0");
        gp.txtTotalCheckpoints = Label("txtTotalCheckpoints", gp.imgCheckPoints.transform);
        gp.Controls = Obj("Controls", canvas, false);
        pc.btnAttack = Add<Button>("btnAttack", gp.Controls.transform).gameObject;
        gp.pnlIns = Obj("pnlIns", canvas, false);
        gp.txt_Ins = Label("txt_Ins", gp.pnlIns.transform);
        // The OK button lives inside the instructions panel.
        gp.btnOK = Add<Button>("btnOK", gp.pnlIns.transform, false).gameObject;
        gp.pnlPause = Obj("pnlPause", canvas, false);
        gp.musicSlider = VolumeSlider("MusicSlider", gp.pnlPause.transform, gp.ChangeMusisVolume);
        gp.soundSlider = VolumeSlider("SoundSlider", gp.pnlPause.transform, gp.ChangeSoundVolume);
        gp.pnlLevelUp = Obj("pnlLevelUp", canvas, false);
        gp.txt_LvlUp = Label("txt_LvlUp", gp.pnlLevelUp.transform);
        gp.pnlFailed = Obj("pnlFailed", canvas, false);
        gp.txt_LvlFail = Label("txt_LvlFail", gp.pnlFailed.transform);
        gp.pnlLvlUpRate = Obj("pnlLvlUpRate", canvas, false);
        gp.pnlMsg = Obj("pnlMsg", canvas, false);
        gp.txt_Msg = Label("txt_Msg", gp.pnlMsg.transform);
        // Starting the game swaps the instructions panel for the main panel and the controls.
        // Pause and resume toggle pnlPause both ways, while level up and game over only show their
        // panels.
        gp.EventGameStart.AddListener(() => { gp.pnlIns.SetActive(false); gp.pnlMain.SetActive(true); gp.Controls.SetActive(true); });
        gp.EventGamePause.AddListener(() => gp.pnlPause.SetActive(true));
        gp.EventGameResume.AddListener(() => gp.pnlPause.SetActive(false));
        gp.EventLevelUp.AddListener(() => gp.pnlLevelUp.SetActive(true));
        gp.EventGameOver.AddListener(() => gp.pnlFailed.SetActive(true));

        gp.Pooled = Obj("Pooled");
        gp.ActionGO = Add<ActionControl>("ActionGO").gameObject;
        gp.particles = new[] { Obj("LevelUpParticles", null, false), Obj("WinParticles", null, false), Obj("LoseParticles", null, false) };
        // Places count numbered children 8 units apart on x, starting at start - 80, at z offset
        // row. FoodSpot's 16 run from -80 to +40, and AnimalSpot's 21 run from -80 to +80.
        Transform Spots(string name, int count, float row)
        {
            var holder = Obj(name).transform;
            for (int i = 0; i < count; i++) Obj(name + i, holder).transform.position = start + new Vector3(i * 8 - 80, 0, row);
            return holder;
        }
        gp.foodPos = Spots("FoodSpot", 16, 40);
        gp.enemyPos = Spots("AnimalSpot", 21, 70);
        gp.foodZones = new[] { Obj("Carcass", null, false), Obj("BerryBush", null, false) };
        // Food zones are tagged Food, and their minimap item starts disabled.
        foreach (var zone in gp.foodZones)
        {
            zone.tag = "Food";
            zone.AddComponent<bl_MiniMapItem>().enabled = false;
        }
        // Prey kinds per map; Jungle and any unlisted name both get rabbit, deer and boar.
        EnemyId[] kinds = mapName == "Farm" ? new[] { EnemyId.Chicken, EnemyId.Sheep, EnemyId.Pig }
            : mapName == "Snow" ? new[] { EnemyId.Ibex, EnemyId.Moose, EnemyId.Wolf } : new[] { EnemyId.Rabbit, EnemyId.Deer, EnemyId.Boar };
        gp.enemies = new Enemy[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            var animal = Obj(kinds[i].ToString(), null, false);
            animal.tag = "Respawn";
            // Each template is tagged Respawn, and its icon sprite is named after the kind, such
            // as "Rabbit icon".
            gp.enemies[i] = new Enemy { _enemyId = kinds[i], enemyObject = animal, _iconImg = new Sprite { name = kinds[i] + " icon" } };
        }
        // The first prey template gets the random skin from MapEffects, which also adds the
        // Jungle-only water and cone.
        MapEffects(gp.enemies[0].enemyObject);

        // Shorthand for one hunt target: which prey, and how many must be taken.
        QuestEnemy Hunt(EnemyId id, int total) => new QuestEnemy { _id = id, _total = total };
        // Only Jungle builds the camp, den and race. Farm and Snow list two quests each, with
        // Snow's timed quest bounded to 90 to 150. Any other name gets the single FreeMode quest.
        if (mapName == "Jungle")
        {
            var camp = Obj("HuntersCamp");
            // The camp is placed at absolute coordinates, 70 along x and 80 along z from the
            // Jungle start.
            camp.transform.position = new Vector3(370, 2.65f, 880);
            var den = Obj("Den", null, false);
            den.transform.position = start + new Vector3(-25, 0, 0);
            var race = Obj("Race", null, false);
            var rm = race.AddComponent<RaceManager>();
            rm.WaypointHolder = Obj("WaypointHolder", race.transform);
            // Checkpoints 1 to 3 stand 30, 60 and 90 units ahead of the start on z. Each is a
            // waypoint, a finish point and a trigger.
            for (int i = 1; i <= 3; i++)
            {
                var point = Obj("Checkpoint" + i, rm.WaypointHolder.transform);
                point.transform.position = start + new Vector3(0, 0, 30 * i);
                point.AddComponent<MWayPoint>();
                point.AddComponent<FinishPoint>();
                point.AddComponent<BoxCollider>().isTrigger = true;
            }
            // The race starts from the holder's first child.
            rm.startCheckPoint = rm.WaypointHolder.transform.GetChild(0);
            rm.EndPoint = Obj("RaceEnd", race.transform).transform;
            rm.EndPoint.position = start + new Vector3(10, 0, 100);
            rm.EndPoint.rotation = Quaternion.Euler(0, 270, 0);
            var rival = Obj("Rival", race.transform);
            rival.tag = "Opponent";
            // The rival is tagged Opponent, starts 4 units to the side, and its AI is the only one
            // the race manager holds.
            rival.transform.position = start + new Vector3(4, 0, 0);
            rival.AddComponent<BoxCollider>();
            var rivalAI = rival.AddComponent<AnimalAIControl>();
            rm.animalAI = new[] { rivalAI };
            rm.txtMsg = Label("txtRaceMsg", canvas, "", false);
            var gate = Obj("RaceGate", null, false);
            // The gate shows when the race is offered and hides once it starts; winning or losing
            // disables the rival's AI.
            rm.eventRace.AddListener(() => gate.SetActive(true));
            rm.eventRaceStart.AddListener(() => gate.SetActive(false));
            rm.eventRaceWin.AddListener(() => rivalAI.enabled = false);
            rm.eventRaceLose.AddListener(() => rivalAI.enabled = false);
            // Escape keeps the mate, and Feed the cub brings the cub and a cut scene. Race uses
            // the race object and spawns no prey or food. Home needs the player within 5 of the
            // den, which is 25 units along -x from the start.
            gp.quests = new[]
            {
                new Quest { name = "Escape", _questType = QuestType.Distance, dist = Distance.greater, distanceOf = player, distanceFrom = camp, distance = 40, haveMate = true,
                    instruction = "Hunters are near. Run far away from their camp." },
                new Quest { name = "Feed the cub", _questType = QuestType.Food, totalEating = 3, haveCub = true, haveCutScene = true, cutScene = Obj("CubCutScene", null, false),
                    instruction = "Your cub is hungry. Eat 3 times." },
                new Quest { name = "Hurry", _questType = QuestType.Time, instruction = "Hunt what you can before the time runs out." },
                new Quest { name = "Hunt", _questType = QuestType.Enemy, questEnemies = new[] { Hunt(EnemyId.Rabbit, 3), Hunt(EnemyId.Deer, 2) }, instruction = "Hunt 3 rabbits and 2 deer." },
                new Quest { name = "Race", _questType = QuestType.Race, item = race, spawnEnemy = false, spawnFood = false, actionWait = 2, actionMessage = "You won the race!",
                    instruction = "Race the leopard: cross every checkpoint first." },
                new Quest { name = "Home", _questType = QuestType.Distance, dist = Distance.less, distanceOf = player, distanceFrom = den, distance = 5, item = den, startPos = true,
                    haveCub = true, spawnEnemy = false, spawnFood = false, hasAction = true, actionWait = 3, actionMessage = "Your family is safe in the den.",
                    instruction = "Lead your cub back to the den." },
            };
        }
        else if (mapName == "Farm")
            gp.quests = new[]
            {
                new Quest { name = "Chickens", _questType = QuestType.Enemy, questEnemies = new[] { Hunt(EnemyId.Chicken, 2) }, instruction = "Catch 2 chickens." },
                new Quest { name = "Farm food", _questType = QuestType.Food, totalEating = 2, instruction = "Steal food from the farm: eat 2 times." },
            };
        else if (mapName == "Snow")
            gp.quests = new[]
            {
                new Quest { name = "Cold", _questType = QuestType.Time, minTime = 90, maxTime = 150, haveMate = true, instruction = "Hunt before the night freezes you." },
                new Quest { name = "Ibex", _questType = QuestType.Enemy, questEnemies = new[] { Hunt(EnemyId.Ibex, 2) }, instruction = "Hunt 2 ibex on the cliffs." },
            };
        else
            gp.quests = new[] { new Quest { name = "Free", _questType = QuestType.FreeMode, instruction = "Roam freely." } };
        // Quests built without hunt targets get an empty array, so afterwards every quest has a
        // non-null questEnemies.
        foreach (var q in gp.quests) q.questEnemies = q.questEnemies ?? new QuestEnemy[0];
    }
}
