/*
 * Builds a table of template objects, each a sprite-rendered object with the game's components
 * attached and their inspector fields filled, keyed by the name of the field that will hold it.
 * Build clears the table, raises Engine.BuildingPrefabs, and runs the level, effect, player and
 * interface builders in that order. Some steps read entries registered earlier in the table, and
 * the scene builders later read it by name. The helpers nest: make creates the object and blank
 * sprite, add registers it, and tile, display and anim attach a component whose frames come from
 * frames and are put on screen by show.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The editor's part: the prefabs the game instantiates, each with the components and children its
/// code expects, the inspector values the code never sets, tags and sorting layers. The art is
/// missing, so every sprite is a blank placeholder of the right size (100 pixels to a unit).
/// </summary>
public static class Prefabs
{
	/// <summary>
	/// By the name of the field that holds each prefab.
	/// </summary>
	public static Dictionary<string, GameObject> all;

	/// <summary>
	/// Must run before any scene loads, because scene builders look prefabs up in all.
	/// </summary>
	public static void Build()
	{
		// A new table on each call, so calling Build again replaces every entry instead of adding
		// to the old ones.
		all = new Dictionary<string, GameObject>();
		// The flag is raised before the first object is made, and the finally block lowers it even
		// when a builder throws, for example on a missing table key.
		Engine.BuildingPrefabs = true;
		try
		{
			buildLevelPieces();
			buildEffects();
			buildPlayer();
			buildInterface();
		}
		finally
		{
			Engine.BuildingPrefabs = false;
		}
	}

	// ---- helpers ----

	public static Sprite sprite(string name, float w, float h)
	{
		// The texture is the requested size times 100, rounded up, and the sprite uses 100 pixels
		// per unit with a centred pivot, so its bounds come out at w by h units. For example, a
		// 0.5 by 0.25 sprite gets a 50 by 25 pixel texture.
		Sprite s = Sprite.Create(new Texture2D(Mathf.CeilToInt(w * 100), Mathf.CeilToInt(h * 100)),
			new Rect(0, 0, Mathf.CeilToInt(w * 100), Mathf.CeilToInt(h * 100)), new Vector2(0.5f, 0.5f), 100);
		s.name = name;
		return s;
	}

	/// <summary>
	/// Frames are named name_0 to name_(count-1). A count of 0 gives an empty array, which must not
	/// be passed to show, because show reads element 0.
	/// </summary>
	public static Sprite[] frames(string name, int count, float w, float h)
	{
		Sprite[] list = new Sprite[count];
		for(int i = 0; i < count; i++) list[i] = sprite(name + "_" + i, w, h);
		return list;
	}

	/// <summary>
	/// An object with a sprite renderer showing a blank sprite of the given size.
	/// </summary>
	public static GameObject make(string name, float w, float h, string sortingLayer = "Default", string tag = "Untagged")
	{
		// The sprite and the object share the given name, and that name is what Host.Show prints
		// as the sprite shown.
		GameObject go = new GameObject(name);
		go.tag = tag;
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = sprite(name, w, h);
		sr.sortingLayerName = sortingLayer;
		return go;
	}

	/// <summary>
	/// The indexer overwrites, so if a key is registered twice the later object wins.
	/// </summary>
	static GameObject add(string field, GameObject go)
	{
		all[field] = go;
		return go;
	}

	/// <summary>
	/// Returns the collider rather than the object, so callers reach back through its gameObject to
	/// keep adding components.
	/// </summary>
	static T box<T>(GameObject go, bool trigger) where T : Collider2D
	{
		T c = go.AddComponent<T>();
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Puts the first frame on the renderer and returns the same array, so one expression can both
	/// show the frames and store them in a component field. The object needs a SpriteRenderer,
	/// which every object from make has.
	/// </summary>
	static Sprite[] show(GameObject go, Sprite[] sprites)
	{
		go.GetComponent<SpriteRenderer>().sprite = sprites[0];
		return sprites;
	}

	/// <summary>
	/// Default sorting layer with an optional tag, and a Tile component holding the frames.
	/// </summary>
	static GameObject tile(string field, string name, float w, float h, int count, string tag = "Untagged")
	{
		GameObject go = add(field, make(name, w, h, "Default", tag));
		go.AddComponent<Tile>().sprites = show(go, frames(name, count, w, h));
		return go;
	}

	/// <summary>
	/// Untagged, with the sorting layer chosen by the caller and a TileDisplay holding the frames.
	/// </summary>
	static GameObject display(string field, string name, float w, float h, int count, string sortingLayer)
	{
		GameObject go = add(field, make(name, w, h, sortingLayer));
		go.AddComponent<TileDisplay>().sprites = show(go, frames(name, count, w, h));
		return go;
	}

	/// <summary>
	/// One-shot effects on the Anim layer. BasicAnim destroys the instance after its last frame; at
	/// the default 15 fps, four frames last about 0.27 seconds.
	/// </summary>
	static GameObject anim(string field, string name, float w, float h, int count)
	{
		GameObject go = add(field, make(name, w, h, "Anim"));
		BasicAnim a = go.AddComponent<BasicAnim>();
		a.sprites = show(go, frames(name, count, w, h));
		a.oneShot = true;
		return go;
	}

	/// <summary>
	/// Not registered in all. BasicButton chooses its action from the object's name, so the name
	/// passed here decides what a press does. The box collider is what BasicButton tests the
	/// pointer against.
	/// </summary>
	public static GameObject button(string name, float w, float h)
	{
		GameObject go = make(name, w, h, "GUI");
		go.AddComponent<BasicButton>();
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	/// <summary>
	/// A child placed relative to its parent.
	/// </summary>
	public static GameObject child(GameObject parent, GameObject go, float x, float y)
	{
		// The parent is set first so that the position set next is an offset from the parent. In
		// the other order, parenting would keep the world position and the offset would be lost.
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// ---- the level ----

	static void buildLevelPieces()
	{
		// Screen-sized, 3.2 by 5.68 units, the same size as the other full-screen sprites in this
		// file.
		display("ImageBGPF", "img", 3.2f, 5.68f, 3, "Background");

		// The outer circle has no renderer of its own, so its curve frames are stored without
		// show. The child made below carries the visible sprite.
		GameObject outer = add("OuterCirclePF", new GameObject("OuterCircle"));
		outer.AddComponent<OuterCircleControl>().sprites = frames("outerCurve", 3, 3.4f, 3.4f);
		outer.AddComponent<SoundMaterial>();
		make("OuterCircleDisplay", 3.4f, 3.4f).transform.parent = outer.transform;

		// The anchor is not a drawn object; WheelControl receives it through AnchorPF.
		GameObject anchor = add("AnchorPF", new GameObject("Anchor"));
		anchor.AddComponent<Rigidbody2D>().isKinematic = true;
		GameObject wheel = add("WheelPF", make("Wheel", 3.4f, 3.4f));
		WheelControl wc = wheel.AddComponent<WheelControl>();
		wc.sprites = show(wheel, frames("wheel", 8, 3.4f, 3.4f));
		wc.winchSprites = frames("winch", 9, 3.4f, 3.4f);
		wc.AnchorPF = anchor;
		// Half of the 3.4-unit sprite width, so the radius matches the drawn wheel.
		wc.radius = 1.7f;
		wheel.AddComponent<Rigidbody2D>();
		wheel.AddComponent<HingeJoint2D>();

		display("BGTilePF", "bgTile", 0.08f, 0.08f, 2, "ElementsBackground");
		display("BGDarkTilePF", "bgDarkTile", 0.08f, 0.08f, 6, "ElementsBackground");
		display("WoodBGPF", "wood", 0.08f, 0.08f, 1, "ElementsBackground");
		display("ScaffoldsPF", "scaff", 0.08f, 0.08f, 2, "ElementsBackground");
		add("LanternPF", make("lantern", 0.08f, 0.16f)).AddComponent<HangingControl>();
		// Runs i from 1 to 17: i from 1 to 16 gives Foliage1PF to Foliage16PF with sprites foli1
		// to foli16, and i = 17 gives FoliageBg1PF with sprite foliBg1. Each gets a trigger box.
		for(int i = 1; i <= 17; i++)
		{
			string field = i == 17 ? "FoliageBg1PF" : "Foliage" + i + "PF";
			box<BoxCollider2D>(display(field, i == 17 ? "foliBg1" : "foli" + i, 0.16f, 0.16f, 1, "Foliage"), true);
		}
		display("FrontStaticDisplayTilePF", "t", 0.08f, 0.08f, 2, "Foreground");
		display("FrontFlipDisplayTilePF", "tt", 0.08f, 0.08f, 2, "Foreground");
		display("TopStaticDisplayTilePF", "dt", 0.08f, 0.08f, 10, "Foreground");
		display("TopNonStaticDisplayTilePF", "h", 0.08f, 0.08f, 2, "Default");
		display("TubePF", "tube", 0.08f, 0.08f, 2, "Foreground");
		display("NettingPF", "net", 0.08f, 0.08f, 2, "Foreground");
		display("LurePF", "lure", 0.08f, 0.08f, 2, "Foreground");
		display("PulleyTopPF", "pulley", 0.08f, 0.08f, 2, "Foreground");
		display("PulleyBtmPF", "pulleyRope", 0.08f, 0.08f, 2, "Foreground");
		GameObject sheath = display("TouchSpikeSheathTilePF", "sheath", 0.08f, 0.08f, 4, "Default");
		sheath.AddComponent<SpikeSheathAnim>();

		// The StartPoint tag marks where the player begins; it has no collider.
		tile("StartPF", "start", 0.08f, 0.08f, 1, "StartPoint");
		add("CheckpointPF", make("checkpoint", 0.08f, 0.08f)).AddComponent<Checkpoint>();
		GameObject goal = tile("GoalPF", "goal", 0.16f, 0.16f, 1, "Exit");
		goal.AddComponent<TileDetection>();
		box<BoxCollider2D>(goal, true);

		// Plain solid block; it uses a box collider instead of one of the dynamic collider
		// components used by the other tile shapes.
		GameObject rect = tile("TileRectPF", "tileRect", 0.08f, 0.08f, 3);
		box<BoxCollider2D>(rect, false);
		rect.AddComponent<SoundMaterial>();
		tile("TilePolyPF", "tilePoly", 0.08f, 0.08f, 5).AddComponent<DynamicColliderPoly>();
		tile("TileCurvePF", "tileCurve", 0.16f, 0.16f, 10).AddComponent<DynamicColliderCurve>();
		tile("TileCornerPF", "tileCorner", 0.08f, 0.08f, 20).AddComponent<DynamicColliderCorner>();
		tile("TilePegPF", "tilePeg", 0.16f, 0.16f, 15, "Tile").AddComponent<DynamicColliderPeg>();
		// This peg is tagged TileTrigger and is left out of the SoundMaterial list below.
		GameObject triggerPeg = tile("TilePegTriggerSpikePf", "spikeTriggerPeg", 0.16f, 0.16f, 15, "TileTrigger");
		triggerPeg.AddComponent<DynamicColliderPeg>();
		triggerPeg.AddComponent<TileDetection>();
		// Looks the tiles up by key, so it must run after they are registered, or the lookup
		// throws.
		foreach(string f in new[] { "TilePolyPF", "TileCurvePF", "TileCornerPF", "TilePegPF" }) all[f].AddComponent<SoundMaterial>();

		GameObject triggerRect = tile("TileSpikeTriggerRectPF", "spikeTriggerRect", 0.16f, 0.16f, 1, "TileTrigger");
		box<BoxCollider2D>(triggerRect, false);
		triggerRect.AddComponent<TileDetection>();
		GameObject triggerSpike = add("TriggerSpikePF", make("triggerSpike", 0.08f, 0.08f, "Default", "TriggerSpike"));
		triggerSpike.AddComponent<TriggerSpike>().sprites = show(triggerSpike, frames("triggerSpike", 10, 0.08f, 0.08f));
		triggerSpike.AddComponent<TileDetection>();

		GameObject spike = tile("TileSpikePF", "spike", 0.08f, 0.08f, 1, "Deadly");
		spike.AddComponent<TileDetection>();
		box<BoxCollider2D>(spike, true);
		GameObject movingSpike = tile("SpikeMovingPF", "spikesMove", 0.16f, 0.08f, 1, "MovingSpikes");
		box<BoxCollider2D>(movingSpike, false);
		movingSpike.AddComponent<TileDetection>();
		// The returned collider's gameObject is the moving tile, so the SoundMaterial lands on it.
		box<BoxCollider2D>(tile("TileMovingPF", "tileMove", 0.16f, 0.08f, 1), false).gameObject.AddComponent<SoundMaterial>();
		box<BoxCollider2D>(tile("WinchDoorPF", "winchDoor", 0.08f, 0.32f, 1), false);
		// Makes StompBlockSmallPF at 0.16 units square and StompBlockBigPF at 0.32 units square,
		// each tagged Stomp with a trigger box.
		foreach(string size in new[] { "Small", "Big" })
		{
			float s = size == "Small" ? 0.16f : 0.32f;
			GameObject stomp = tile("StompBlock" + size + "PF", "stomp" + size, s, s, 1, "Stomp");
			box<BoxCollider2D>(stomp, true);
			stomp.AddComponent<TileDetection>();
		}

		GameObject touch = add("SpikeTouchPF", make("spikeTouch", 0.08f, 0.08f));
		touch.AddComponent<SpikeTouch>().sprites = show(touch, frames("spikeTouch", 4, 0.08f, 0.08f));
		box<BoxCollider2D>(touch, true);

		// Three more sprite sets sit in the component; only the default set is shown at first.
		GameObject crumble = add("TileCrumblePF", make("tileCrumble", 0.08f, 0.08f, "Default", "Crumble"));
		TileCrumble tc = crumble.AddComponent<TileCrumble>();
		tc.sprites = show(crumble, frames("tileCrumble", 5, 0.08f, 0.08f));
		tc.spriteSetA = frames("tileCrumbleA", 5, 0.08f, 0.08f);
		tc.spriteSetB = frames("tileCrumbleB", 5, 0.08f, 0.08f);
		tc.spriteSetC = frames("tileCrumbleC", 5, 0.08f, 0.08f);
		crumble.AddComponent<DynamicColliderBox>();
		crumble.AddComponent<TileDetection>();

		// The BasicAnim loops through the crabBox frames on the same renderer the Tile's first
		// frame was shown on.
		GameObject slider = tile("SliderBlockPF", "slide", 0.16f, 0.16f, 4);
		slider.AddComponent<DynamicColliderCurvedBox>();
		BasicAnim crab = slider.AddComponent<BasicAnim>();
		crab.sprites = frames("crabBox", 4, 0.16f, 0.16f);
		slider.AddComponent<TileDetection>();
		GameObject openBox = tile("SliderOpenBoxPF", "openBox", 0.24f, 0.16f, 1, "MakeInvincible");
		openBox.AddComponent<DynamicColliderOpenBox>();
		openBox.AddComponent<TileDetection>();

		GameObject swell = tile("SwellTilePF", "swell", 0.16f, 0.16f, 1);
		SwellControl sc = swell.AddComponent<SwellControl>();
		sc.largeBounce = frames("swellLarge", 4, 0.16f, 0.16f);
		sc.smallBounce = frames("swellSmall", 4, 0.16f, 0.16f);
		box<BoxCollider2D>(swell, false);
		swell.AddComponent<SoundMaterial>();

		// Two 0.48 by 0.08 parts at the parent's origin, one turned 0 degrees and one 90 degrees,
		// form a plus sign. The parent has no renderer.
		GameObject cross = add("CrossTurnerPF", new GameObject("CrossTurner"));
		cross.AddComponent<CrossTurner>();
		for(int i = 0; i < 2; i++)
		{
			GameObject part = child(cross, make("CrossPart" + i, 0.48f, 0.08f, "Default", "Part"), 0, 0);
			part.transform.localRotation = Quaternion.Euler(0, 0, 90 * i);
			part.AddComponent<CrossPart>().sprites = frames("crossPart", 2, 0.48f, 0.08f);
			box<BoxCollider2D>(part, false);
			part.AddComponent<SoundMaterial>();
		}

		GameObject opp = add("OppRotatingPF", make("tileOpp", 0.32f, 0.08f, "Default", "OppTurn"));
		opp.AddComponent<OppRotatingPlatform>().sprites = show(opp, frames("tileOpp", 2, 0.32f, 0.08f));
		box<BoxCollider2D>(opp, false);
		opp.AddComponent<TileDetection>();
		opp.AddComponent<SoundMaterial>();

		GameObject exit = add("ExitPF", make("exitDoor", 0.4f, 0.08f));
		exit.AddComponent<ExitDoor>().sprites = show(exit, frames("exitDoor", 4, 0.4f, 0.08f));
		box<BoxCollider2D>(exit, true);
		GameObject hatch = add("ExitHatchPF", make("hatch", 0.4f, 0.08f));
		hatch.AddComponent<HatchControl>().sprites = show(hatch, frames("hatch", 3, 0.4f, 0.08f));
		// White frames are shown first; the red set is stored as the alternative.
		GameObject light = add("FrameLightPF", make("frameLight", 0.08f, 0.08f));
		FrameLightControl flc = light.AddComponent<FrameLightControl>();
		flc.whiteSprites = show(light, frames("frameLightWhite", 9, 0.08f, 0.08f));
		flc.redSprites = frames("frameLightRed", 9, 0.08f, 0.08f);

		GameObject sw = add("WaterSwitchPF", make("waterSwitch", 0.16f, 0.08f));
		sw.AddComponent<SwitchControl>().sprites = show(sw, frames("waterSwitch", 2, 0.16f, 0.08f));
		box<BoxCollider2D>(sw, false);

		// A quarter of normal gravity, the same scale the player gets. The spawner below holds
		// this same bomb prefab through BombPF.
		GameObject bomb = add("BombPF", make("bomb", 0.16f, 0.16f, "Default", "Bomb"));
		bomb.AddComponent<Bomb>().sprites = show(bomb, frames("bomb", 2, 0.16f, 0.16f));
		bomb.AddComponent<TileDetection>();
		bomb.AddComponent<Rigidbody2D>().gravityScale = 0.25f;
		box<CircleCollider2D>(bomb, false);
		GameObject spawner = add("BombSpawnerPF", make("bombSpawner", 0.24f, 0.24f));
		BombSpawner bs = spawner.AddComponent<BombSpawner>();
		bs.sprites = show(spawner, frames("bombSpawner", 17, 0.24f, 0.24f));
		bs.BombPF = bomb;

		// AxeControl's setUp takes width and height from the sprite bounds, so with this 0.16 by
		// 0.4 sprite the hinge sits 0.2 units above the centre.
		GameObject axe = add("AxePF", make("axe", 0.16f, 0.4f, "Default", "Deadly"));
		axe.AddComponent<AxeControl>();
		axe.AddComponent<DynamicColliderCorner>();
		axe.AddComponent<TileDetection>();
		// Narrower, slower swing than AxeControl's defaults of 40 degrees and 2 seconds: 30
		// degrees each side, 3 seconds per cycle. It uses a box collider instead of the corner
		// collider.
		GameObject axeLarge = add("AxeLargePF", make("axeLarge", 0.24f, 0.56f, "Default", "Deadly"));
		AxeLarge al = axeLarge.AddComponent<AxeLarge>();
		al.swingAngle = 30f;
		al.swingTime = 3f;
		box<BoxCollider2D>(axeLarge, false);
		axeLarge.AddComponent<TileDetection>();

		GameObject bird = add("BirdPF", make("bird", 0.16f, 0.16f));
		BirdControl bc = bird.AddComponent<BirdControl>();
		bc.sitSprites = show(bird, frames("birdSit", 4, 0.16f, 0.16f));
		bc.flySprites = frames("birdFly", 4, 0.16f, 0.16f);
		// The BasicAnim gets the very array held by BirdControl.sitSprites, not a copy.
		bird.AddComponent<BasicAnim>().sprites = bc.sitSprites;
		GameObject crabGo = add("CrabPF", make("crab", 0.16f, 0.16f));
		CrabControl cc = crabGo.AddComponent<CrabControl>();
		cc.idleSprites = show(crabGo, frames("crabIdle", 4, 0.16f, 0.16f));
		cc.walkSprites = frames("crabWalk", 4, 0.16f, 0.16f);
		GameObject gen = add("WheelGeneratorPF", make("generator", 0.24f, 0.24f));
		gen.AddComponent<WheelGenerator>().sprites = show(gen, frames("generator", 6, 0.24f, 0.24f));

		GameObject collectable = add("CollectablePF", make("collectable", 0.16f, 0.16f));
		Collectable col = collectable.AddComponent<Collectable>();
		col.normSprites = show(collectable, frames("collectable", 4, 0.16f, 0.16f));
		col.collectedSprites = frames("collected", 4, 0.16f, 0.16f);
		box<CircleCollider2D>(collectable, true);

		GameObject boss = add("BossBodyPF", make("boss", 1f, 1f, "Boss"));
		BossControl bc2 = boss.AddComponent<BossControl>();
		bc2.idleSprites = show(boss, frames("bossIdle", 4, 1f, 1f));
		bc2.hitSprites = frames("bossHit", 4, 1f, 1f);
		bc2.fallSprites = frames("bossFall", 4, 1f, 1f);
		// Makes BossClawLeftPF and BossClawRightPF, named LeftClaw and RightClaw. Both use the
		// same frame names and kinematic bodies.
		foreach(string side in new[] { "Left", "Right" })
		{
			GameObject claw = add("BossClaw" + side + "PF", make(side + "Claw", 0.4f, 0.4f, "Boss"));
			BossClaw c = claw.AddComponent<BossClaw>();
			c.idleSprites = show(claw, frames("clawIdle", 4, 0.4f, 0.4f));
			c.hitSprites = frames("clawHit", 4, 0.4f, 0.4f);
			c.fallSprites = frames("clawFall", 4, 0.4f, 0.4f);
			c.grabSprites = frames("clawGrab", 12, 0.4f, 0.4f);
			box<BoxCollider2D>(claw, false);
			claw.AddComponent<Rigidbody2D>().isKinematic = true;
		}

		// An empty kind gives CloudOverlayPF, and Night gives CloudNightOverlayPF.
		foreach(string kind in new[] { "", "Night" })
		{
			GameObject cloud = add("Cloud" + kind + "OverlayPF", make("cloud" + kind, 0.8f, 0.4f, "Clouds"));
			cloud.AddComponent<CloudControl>().sprites = show(cloud, frames("cloud" + kind, 6, 0.8f, 0.4f));
			cloud.AddComponent<AlphaControl>();
		}

		GameObject shadow = add("ShadowPF", make("shadow", 0.08f, 0.08f, "Shadow"));
		// This is the object layer, set by name, and is separate from the Shadow sorting layer
		// given to make.
		shadow.layer = LayerMask.NameToLayer("ShadowStatic");
		shadow.AddComponent<ShadowControl>();

		add("SeaPF", make("waterline", 0.64f, 0.16f, "Water")).AddComponent<WaterControl>();
		// Sea animation and fill pieces are plain renderers with no behaviour attached.
		add("SeaAnimPF", make("dormantWater", 0.64f, 0.16f, "Water"));
		add("SeaFillPF", make("seaFill", 0.08f, 0.08f, "Water"));
		add("RainPF", make("rain", 1f, 1f, "Anim", "Rain"));

		// Made through display, so it also carries a one-frame TileDisplay besides its trigger.
		GameObject camTrigger = display("BossCameraTriggerPF", "bossCameraTrigger", 0.16f, 0.16f, 1, "Default");
		camTrigger.AddComponent<BossCameraTrigger>();
		box<BoxCollider2D>(camTrigger, true);
		box<BoxCollider2D>(display("SFXTriggerPF", "sfxGiggle", 0.16f, 0.16f, 1, "Default"), true);
	}

	static void buildEffects()
	{
		add("TriangleDeathParticalPF", make("deathTriangle", 0.04f, 0.04f, "Anim")).AddComponent<DeathTriangle>();
		// Makes crumbleParticlesPF and the A, B and C variants. Each has three bits at x = -0.02,
		// 0 and 0.02 with velocities (-0.3, 0.5), (0, 0.5) and (0.3, 0.5), so they spread sideways
		// and upward.
		foreach(string kind in new[] { "", "A", "B", "C" })
		{
			GameObject holder = add("crumbleParticles" + kind + "PF", new GameObject("crumbleParticles" + kind));
			holder.AddComponent<ParticleHolderRelease>();
			for(int i = 0; i < 3; i++)
			{
				GameObject bit = child(holder, make("crumbleBit", 0.04f, 0.04f, "Anim"), 0.02f * (i - 1), 0);
				bit.AddComponent<Rigidbody2D>().velocity = new Vector2(0.3f * (i - 1), 0.5f);
				bit.AddComponent<CrumbleParticleFallOffScreen>();
			}
		}
		anim("LandPuffSmallPF", "landPuffSmall", 0.16f, 0.08f, 4);
		anim("LandPuffBigPF", "landPuffBig", 0.32f, 0.16f, 4);
		anim("WaterSplashRipplePF", "ripple", 0.32f, 0.08f, 4);
		anim("BubblePopPF", "bubblePop", 0.08f, 0.08f, 3);
		anim("RainSplashPF", "rainSplash", 0.16f, 0.08f, 3);
		anim("ExplosionPF", "explosion", 0.48f, 0.48f, 6);
		anim("LetterBoxAnimOutPF", "letterBoxOut", 3.2f, 5.68f, 4);
		anim("LetterBoxAnimInPF", "letterBoxIn", 3.2f, 5.68f, 4);
		add("ScreenFlashPF", make("screenFlash", 3.2f, 5.68f, "Anim")).AddComponent<ScreenFlash>();
		add("LightningPF", make("lightning", 3.2f, 5.68f, "Anim")).AddComponent<LightningControl>();
		GameObject exitAnim = add("ExitLevelAnimPF", make("exitLevelAnim", 0.32f, 0.32f, "Anim"));
		exitAnim.AddComponent<ExitLevelAnim>().sprites = show(exitAnim, frames("exitLevelAnim", 8, 0.32f, 0.32f));
		GameObject splash = add("WaterSplashPF", make("waterSplash", 0.32f, 0.32f, "Anim"));
		splash.AddComponent<WaterSplashControl>().sprites = show(splash, frames("waterSplash", 4, 0.32f, 0.32f));
		add("BubbleBigPF", make("bubbleBig", 0.06f, 0.06f, "Anim")).AddComponent<BubbleControl>();
		add("BubbleSmallPF", make("bubbleSmall", 0.03f, 0.03f, "Anim")).AddComponent<BubbleControl>();
	}

	static void buildPlayer()
	{
		GameObject head = add("HeadPF", make("head", 0.16f, 0.16f, "Player"));
		head.AddComponent<GirlPart>();
		GameObject body = add("BodyPF", make("body", 0.16f, 0.16f, "Player"));
		body.AddComponent<GirlPart>();
		GameObject faceGo = add("FacePF", make("face", 0.16f, 0.16f, "Player"));
		faceGo.AddComponent<GirlPart>();
		GirlFace face = faceGo.AddComponent<GirlFace>();
		// Every public Sprite[] field of GirlFace gets three frames named after the field; fields
		// of other types are left alone.
		foreach(System.Reflection.FieldInfo f in typeof(GirlFace).GetFields())
		{
			if(f.FieldType == typeof(Sprite[])) f.SetValue(face, frames(f.Name, 3, 0.16f, 0.16f));
		}

		// Uses the Player sorting layer and the Player tag. PlayerControl receives the three part
		// prefabs made above.
		GameObject player = add("PlayerPF", make("Player", 0.16f, 0.16f, "Player", "Player"));
		PlayerControl pc = player.AddComponent<PlayerControl>();
		pc.FacePF = faceGo;
		pc.HeadPF = head;
		pc.BodyPF = body;
		player.AddComponent<Rigidbody2D>().gravityScale = 0.25f;
		box<CircleCollider2D>(player, false);

		GameObject death = add("PlayerDeathAnimPF", make("playerDeath", 0.16f, 0.16f, "Player"));
		death.AddComponent<GirlDeathControl>().sprites = show(death, frames("playerDeath", 16, 0.16f, 0.16f));
		death.AddComponent<LerpMovement>();
	}

	static void buildInterface()
	{
		// Large digits are 1.5 times the small ones, 0.18 by 0.24 against 0.12 by 0.16, with ten
		// frames in each size.
		GameObject digit = add("DigitPF", make("digit", 0.12f, 0.16f, "GUI"));
		NumberFrame nf = digit.AddComponent<NumberFrame>();
		nf.smallFont = frames("digitSmall", 10, 0.12f, 0.16f);
		nf.largeFont = frames("digitLarge", 10, 0.18f, 0.24f);

		GameObject letter = add("CharPF", make("char", 0.12f, 0.16f, "GUI"));
		LetterFrame lf = letter.AddComponent<LetterFrame>();
		// Six characters, one for each of the six frames in each font below.
		lf.characters = "$€£¥.,";
		lf.smallFont = frames("charSmall", 6, 0.12f, 0.16f);
		lf.largeFont = frames("charLarge", 6, 0.18f, 0.24f);

		GameObject clock = add("ClockPF", make("clock", 0.16f, 0.16f, "GUI"));
		clock.AddComponent<ClockControl>().DigitPF = digit;
		// Registered here so the level button below can read them back from all as smallCupGoldPF,
		// smallCupSilverPF and smallCupBronzePF.
		foreach(string cup in new[] { "Gold", "Silver", "Bronze" }) add("smallCup" + cup + "PF", make("cup" + cup, 0.16f, 0.16f, "GUI"));

		GameObject level = add("LevelButtonPF", button("levelButton", 2f, 0.9f));
		LevelSelectButtonDisplay lsbd = level.AddComponent<LevelSelectButtonDisplay>();
		lsbd.DigitPF = digit;
		lsbd.spritesUp = frames("levelButtonUp", 6, 2f, 0.9f);
		lsbd.spritesOver = frames("levelButtonOver", 6, 2f, 0.9f);
		lsbd.smallCupGoldPF = all["smallCupGoldPF"];
		lsbd.smallCupSilverPF = all["smallCupSilverPF"];
		lsbd.smallCupBronzePF = all["smallCupBronzePF"];
		lsbd.ClockPF = clock;
		add("VideoButtonPF", button("videoButton", 2f, 0.9f));

		GameObject transition = add("TransitionPF", make("Transition", 3.2f, 5.68f, "GUI"));
		// The loading object is made here but never registered, so it is reachable only through
		// this field.
		transition.AddComponent<Transition>().LoadingPF = make("loading", 1f, 0.3f, "GUI");

		GameObject timer = add("TimerPF", make("timer", 0.6f, 0.2f, "GUI"));
		timer.AddComponent<TimerInGame>().DigitPF = digit;
		// z = 10 places it 20 units from the camera, which Scenes.common puts at z = -10; the
		// menus below use the same depth.
		timer.transform.position = new Vector3(0, 0, 10);
		GameObject tutorial = add("TutorialPF", make("tutorial", 1.6f, 1.6f, "GUI"));
		tutorial.AddComponent<TutorialControl>().sprites = show(tutorial, frames("tutorial", 6, 1.6f, 1.6f));
		tutorial.transform.position = new Vector3(0, -1f, 10);

		GameObject pause = add("PauseMenuPF", make("PauseMenu", 2.4f, 2f, "GUI"));
		pause.AddComponent<PauseMenu>();
		pause.transform.position = new Vector3(0, 0, 10);
		// BasicButton maps BtnResume to resumeGame and BtnLevelSelect to goToLevelSelect. They sit
		// 0.4 units above and below the menu's centre.
		child(pause, button("BtnResume", 1.6f, 0.4f), 0, 0.4f);
		child(pause, button("BtnLevelSelect", 1.6f, 0.4f), 0, -0.4f);

		GameObject complete = add("LevelCompleteMenuPF", make("LevelCompleteMenu", 2.4f, 2.4f, "GUI"));
		complete.transform.position = new Vector3(0, 0, 10);
		child(complete, make("time", 0.16f, 0.16f, "GUI"), 0, 0.6f).AddComponent<ClockControl>().DigitPF = digit;
		child(complete, button("BtnNext", 1.6f, 0.4f), 0, 0f);
		// Replay and LevelSelect are 0.7 units wide with centres 1.0 apart, leaving a 0.3-unit gap
		// between them.
		child(complete, button("BtnReplay", 0.7f, 0.4f), -0.5f, -0.6f);
		child(complete, button("BtnLevelSelect", 0.7f, 0.4f), 0.5f, -0.6f);

		GameObject skip = add("SkipMenuPF", make("SkipMenu", 2.4f, 1.6f, "GUI"));
		skip.transform.position = new Vector3(0, 0, 10);
		// BasicButton maps BtnSkip to skipLevel and BtnNoThanks to declineSkip.
		child(skip, button("BtnSkip", 1.6f, 0.4f), 0, 0.3f);
		child(skip, button("BtnNoThanks", 1.6f, 0.4f), 0, -0.3f);
	}
}
