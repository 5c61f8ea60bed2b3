/*
 * Builds a level from an XML description, flattens its static art into captured sprites, and
 * spawns runtime effects on request. createLevelTileDatas takes the first level element, stores
 * the grid width and height in the GameController, and decompresses each child into a per-category
 * TileData list. createLevel then turns those lists into prefab instances. getObject picks each
 * prefab by name and getPosition converts a grid index to world units. Every instance is recorded
 * in a public list, and items inside a wheel's radius are parented to that wheel. flattenLayers
 * must run after createLevel, and createPlayer and addBoss need the wheel list it fills. cleanUp
 * destroys and empties all lists when a new level's data is read.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System.IO.Compression;

/// <summary>
/// Expects a GameController on the same GameObject; it is looked up lazily and read or written
/// throughout.
/// </summary>
public class Generator : MonoBehaviour {

    //Prefabs
    public GameObject PlayerPF;
    public GameObject PlayerDeathAnimPF;

    /// <summary>
    /// Prefab references set in the inspector. getObject maps XML tile names onto most of them, and
    /// the effect and boss methods instantiate the rest directly.
    /// </summary>
    public GameObject ImageBGPF;
    public GameObject OuterCirclePF;
    public GameObject WheelPF;
    public GameObject BGTilePF;
    public GameObject BGDarkTilePF;
    public GameObject LanternPF;
    public GameObject Foliage1PF;
    public GameObject Foliage2PF;
    public GameObject Foliage3PF;
    public GameObject Foliage4PF;
    public GameObject Foliage5PF;
    public GameObject Foliage6PF;
    public GameObject Foliage7PF;
    public GameObject Foliage8PF;
    public GameObject Foliage9PF;
    public GameObject Foliage10PF;
    public GameObject Foliage11PF;
    public GameObject Foliage12PF;
    public GameObject Foliage13PF;
    public GameObject Foliage14PF;
    public GameObject Foliage15PF;
    public GameObject Foliage16PF;
    public GameObject FoliageBg1PF;
    public GameObject WoodBGPF;
    public GameObject ScaffoldsPF;
    public GameObject StartPF;
    public GameObject CheckpointPF;
    public GameObject GoalPF;
    public GameObject BombPF;
    public GameObject AxePF;
    public GameObject AxeLargePF;
    public GameObject WinchDoorPF;
    public GameObject TileRectPF;
    public GameObject TilePolyPF;
    public GameObject TileCurvePF;
    public GameObject TileCornerPF;
    public GameObject TilePegPF;
    public GameObject TilePegTriggerSpikePf;
    public GameObject TileMovingPF;
    public GameObject SpikeMovingPF;
    public GameObject TileSpikePF;
    public GameObject TouchSpikeSheathTilePF;
    public GameObject SpikeTouchPF;
    public GameObject TileCrumblePF;
    public GameObject SliderBlockPF;
    public GameObject SliderOpenBoxPF;
    public GameObject StompBlockSmallPF;
    public GameObject StompBlockBigPF;
    public GameObject AnchorPF;
    public GameObject TriggerSpikePF;
    public GameObject TileSpikeTriggerRectPF;
    public GameObject SwellTilePF;
    public GameObject CrossTurnerPF;
    public GameObject OppRotatingPF;
    public GameObject ExitPF;
    public GameObject ExitHatchPF;
    public GameObject FrameLightPF;
    public GameObject FrontStaticDisplayTilePF;
    public GameObject FrontFlipDisplayTilePF;
    public GameObject TopStaticDisplayTilePF;
    public GameObject TopNonStaticDisplayTilePF;
    public GameObject TubePF;
    public GameObject NettingPF;
    public GameObject LurePF;
    public GameObject PulleyTopPF;
    public GameObject PulleyBtmPF;
    public GameObject WaterSwitchPF;
    public GameObject BirdPF;
    public GameObject CrabPF;
    public GameObject WheelGeneratorPF;
    public GameObject BombSpawnerPF;
    public GameObject BossBodyPF;
    public GameObject BossClawLeftPF;
    public GameObject BossClawRightPF;

    public GameObject CloudOverlayPF;
    public GameObject CloudNightOverlayPF;

    public GameObject ShadowPF;
    public GameObject SeaPF;
    public GameObject SeaFillPF;
    public GameObject SeaAnimPF;

    /// <summary>
    /// Effect prefabs instantiated on demand by the runtime helpers further down. Most of those
    /// instances are not added to any list here, so cleanUp does not remove them.
    /// </summary>
    public GameObject TriangleDeathParticalPF;
    public GameObject crumbleParticlesPF;
    public GameObject crumbleParticlesAPF;
    public GameObject crumbleParticlesBPF;
    public GameObject crumbleParticlesCPF;

    public GameObject LandPuffSmallPF;
    public GameObject LandPuffBigPF;

    public GameObject ScreenFlashPF;

    public GameObject WaterSplashPF;
    public GameObject WaterSplashRipplePF;
    public GameObject BubbleBigPF;
    public GameObject BubbleSmallPF;

    public GameObject RainPF;
    public GameObject RainSplashPF;

    public GameObject ExplosionPF;

    public GameObject ExitLevelAnimPF;
    public GameObject LightningPF;
    public GameObject BubblePopPF;

    public GameObject BossCameraTriggerPF;

    public GameObject LetterBoxAnimOutPF;
    public GameObject LetterBoxAnimInPF;

    public GameObject SFXTriggerPF;
    public GameObject CollectablePF;

    //Tile Data
    private List<TileData> outerTileDatas;
    /// <summary>
    /// TileData lists filled by createLevelTileDatas from the XML child of the matching name and
    /// read by createLevel. cleanUp replaces every one of them with an empty list.
    /// </summary>
    private List<TileData> wheelTileDatas;
    private List<TileData> activeTileDatas;
    private List<TileData> imgDatas;
    private List<TileData> bgTileDatas;
    private List<TileData> extrasTileDatas;
    private List<TileData> obsticalTileDatas;
    private List<TileData> decorationTileDatas;
    private List<TileData> cloudTileDatas;
    private List<TileData> waterTileDatas;

    /// <summary>
    /// Holds the grid size, the level flags and the waterline that this class writes. It is fetched
    /// in Start or createLevelTileDatas, and createLevel assumes one of those has already run.
    /// </summary>
    private GameController _gc;
    private CameraControl _cc;

    //Gameobject Lists
    public List<GameObject> bgImgs = new List<GameObject>();
    /// <summary>
    /// Each instance createLevel makes goes into one of these lists. The wheel-parenting pass and
    /// flattenStaticTiles walk them, and cleanUp destroys their contents and replaces them with new
    /// lists.
    /// </summary>
    public List<GameObject> outerCircles = new List<GameObject>();
    public List<GameObject> wheels = new List<GameObject>();
    public List<GameObject> bgTiles = new List<GameObject>();
    public List<GameObject> activeTiles = new List<GameObject>();
    public List<GameObject> extras = new List<GameObject>();
    public List<GameObject> obsticals = new List<GameObject>();
    public List<GameObject> decorations = new List<GameObject>();
    public List<GameObject> clouds = new List<GameObject>();
    public List<GameObject> water = new List<GameObject>();
    public List<GameObject> anims = new List<GameObject>();
    public List<GameObject> shadows = new List<GameObject>();

    /// <summary>
    /// Skips the lookup when createLevelTileDatas has already run before Start and set _gc.
    /// </summary>
    void Start () {
        if(_gc == null)
        {
            getGameController();
        }
    }

    void getGameController()
    {
        // Reads the GameController from this same GameObject, not from the scene.
        _gc = this.gameObject.GetComponent<GameController>();
    }

    //Used on level load. XML stored in gameController
    public void createLevelTileDatas(XmlDocument xml)
    {
        // createLevelTileDatas can be called before Unity runs Start, so the controller is fetched
        // here too.
        if (_gc == null)
        {
            getGameController();
        }

        if(_cc == null)
        {
            _cc = this.gameObject.GetComponent<CameraControl>();
        }

        // A non-empty activeTiles list is taken as the sign that a level was already built.
        // cleanUp then destroys it and resets every list before the new data is read.
        if(activeTiles.Count > 0)
        {
            cleanUp();
        }

        //Get level tag from xml
        XmlNodeList nodeList = xml.GetElementsByTagName("level");
        // Only the first level element is used; any later ones are ignored.
        XmlNode level = null;
        if(nodeList.Count > 0)
        {
            level = nodeList.Item(0);
        }

        if (level != null)
        {
            //read the attributes
            int numCols = XmlConvert.ToInt32(level.Attributes.GetNamedItem("w").Value);
            // The w and h attributes give the grid columns and rows. XmlConvert.ToInt32 throws on
            // text that is not an integer. Tile indices are row-major, so with w 40 and h 30
            // gridCount is 1200 and valid indices run 0 to 1199.
            int numRows = XmlConvert.ToInt32(level.Attributes.GetNamedItem("h").Value);
            _gc.numCols = numCols;
            _gc.numRows = numRows;
            // Later steps rely on these controller values, including getPosition, path index
            // maths, water width and rain tiling.
            _gc.gridCount = numCols * numRows;
        }

        //Iterate over the child nodes(one for each item type)
        foreach (XmlNode node in level.ChildNodes)
        {
            // The element name selects which TileData list its decompressed text fills, and
            // InnerText carries the compressed payload.
            string activeType = node.Name;
            string text = node.InnerText;

            // Names that are not listed fall to default and are ignored. A repeated name simply
            // replaces the earlier list, except for the three decoration names, which accumulate.
            switch (activeType)
            {
                case "outer":
                    outerTileDatas = XMLManager.DecompressXMLString(text);
                    break;
                case "wheels":
                    wheelTileDatas = XMLManager.DecompressXMLString(text);
                    break;
                case "active":
                    activeTileDatas = XMLManager.DecompressXMLString(text);
                    break;
                case "img":
                    imgDatas = XMLManager.DecompressXMLString(text);
                    break;
                case "bg":
                    bgTileDatas = XMLManager.DecompressXMLString(text);
                    break;
                case "extras":
                    extrasTileDatas = XMLManager.DecompressXMLString(text);
                    break;
                case "obsticals":
                    obsticalTileDatas = XMLManager.DecompressXMLString(text);
                    break;
                case "decorations":
                case "decorationsmid":
                case "decorationstop":
                    //These decorations are built up of up to three seperate strings which are read sequentially.
                    if (decorationTileDatas != null && decorationTileDatas.Count > 0)
                    {
                        //append the list
                        List<TileData> decData = XMLManager.DecompressXMLString(text);
                        // The base, mid and top decoration strings are concatenated in document
                        // order. The decorations are later created in that same order.
                        decorationTileDatas.AddRange(decData);
                    }
                    else
                    {
                        // The first non-empty decoration string starts the list. A list left empty
                        // by cleanUp is replaced rather than appended to.
                        decorationTileDatas = XMLManager.DecompressXMLString(text);
                    }
                    break;
                // A path element carries no compressed text. Its pts attribute is parsed against
                // the grid size and attached to the obstacle at its x,y cell.
                case "path":
                    //Read the path attributes
                    string pts = node.Attributes.GetNamedItem("pts").Value;
                    PathData pd = XMLManager.ExtractPathData(pts, _gc.numCols, _gc.numRows);
                    int pathIndexX = XmlConvert.ToInt32(node.Attributes.GetNamedItem("x").Value);
                    int pathIndexY = XmlConvert.ToInt32(node.Attributes.GetNamedItem("y").Value);
                    // Turns x,y into the same row-major index the tiles use. For example, x 5 and
                    // y 3 on a 40-column grid give 3 * 40 + 5 = 125.
                    pd.index = pathIndexY * _gc.numCols + pathIndexX;
                    // The search runs over whatever obsticalTileDatas holds at this point, so the
                    // obsticals element must come before its paths in the document. Only the first
                    // obstacle at that index receives the path; a path with no matching obstacle
                    // is dropped.
                    for (int j = 0; j < obsticalTileDatas.Count; j++)
                    {
                        TileData td = obsticalTileDatas[j];
                        if (td.index == pd.index)
                        {
                            //assign the path to the tile at the same x,y
                            td.SetPathData(pd);
                            break;
                        }
                    }
                    break;
                case "clouds":
                    cloudTileDatas = XMLManager.DecompressXMLString(text);
                    break;
                case "water":
                    waterTileDatas = XMLManager.DecompressXMLString(text);
                    break;
                default:
                    break;
            }
        }
    }

    //Creates all the level gameobjects
    public void createLevel()
    {
        // Resets the level flags before building. The sections below set them again from the data:
        // night or evening from the image sprite index, hasSponge through getObject("swell"),
        // isRaining from a rain extra, and hasWater from surface water.
        GameController.bossComplete = false;
        _gc.hasSponge = false;
        _gc.isRaining = false;
        _gc.hasWater = false;
        _gc.nightime = false;
        _gc.evening = false;
        _gc.checkpointReached = false;

        //allow a short gap between bird spawning a new bomb
        _gc.genGap = 5.0f;

        // These are scratch variables shared by every section. pos in particular is reused, so a
        // section that assigns only x and y keeps the z left by an earlier one.
        int i = 0;
        int j = 0;
        int h = 0;
        int n = 0;
        Vector2 v2 = new Vector2();
        Vector3 pos = new Vector3(0.0f,0.0f,0.0f);

        //Image(sky and menu sprites)
        if(imgDatas != null)
        {
            // Sky and menu images are placed at cell positions with unit scale. Their sprite index
            // also sets the time-of-day flags.
            for (i = 0; i < imgDatas.Count; i++)
            {
                TileData td = imgDatas[i];
                pos = getPosition(td.index);
                GameObject go = getObject(td.tileName);
                if(go != null)
                {
                    go.name = td.tileName;
                    go.GetComponent<TileDisplay>().setUp(pos, td.spriteIndex, 1.0f, 1.0f);
                    if (td.spriteIndex == 2)//night
                    {
                        _gc.nightime = true;
                    }
                    if (td.spriteIndex == 1)//evening
                    {
                        _gc.evening = true;
                    }
                    bgImgs.Add(go);
                }
            }
        }

        //Wheels
        for (i = 0; i < wheelTileDatas.Count; i++)
        {
            // Wheels and the other lists below without a null check need their XML element to be
            // present, or at least an empty list left by cleanUp.
            TileData td = wheelTileDatas[i];
            GameObject go = getObject(td.tileName);
            if (go != null)
            {
                Vector2 p = Utils.getCoordsFromIndex(td.index, _gc.numCols);
                // Wheels sit on grid corners, not cell centres: the index's coordinates are offset
                // by half the grid (integer division), scaled by 0.08 and flipped on y. For
                // example, 40 columns and x 25 give (25 - 20) * 0.08 = 0.4, while getPosition
                // would give 0.36 for the same cell.
                int xp = Mathf.FloorToInt(p.x - (_gc.numCols / 2));
                int yp = Mathf.FloorToInt(p.y - (_gc.numRows / 2));
                pos.x = xp * 0.08f;
                pos.y = yp * 0.08f;
                pos.y *= -1;

                go.GetComponent<WheelControl>().setUp(pos, td.spriteIndex);
                wheels.Add(go);

                //add the wreck lights if this is a winch to spool door
                if(td.spriteIndex == 7)
                {
                    // Frame lights are added only for sprite index 7. They are placed from the
                    // wheel's world position, so setUp must already have moved it.
                    addWinchFrameLights(go);
                }

                go = null;
            }
        }

        //BG BGTiles
        if (bgTileDatas != null && bgTileDatas.Count > 0)
        {
            // Background tiles may merge horizontal runs, and lanterns get their own component.
            // Every instance is recorded in bgTiles for the wheel-parenting pass.
            for (i = 0; i < bgTileDatas.Count; i++)
            {
                TileData td = bgTileDatas[i];
                v2 = td.scale;

                pos = getPosition(td.index);

                // A repeatable tile absorbs the h matching neighbours to its right into one
                // object. For cells 10, 11 and 12, h is 2: x moves 0.08 to the middle cell, the x
                // scale becomes 3 (replacing td.scale.x), and i skips the two merged entries.
                h = 0;
                if (td.canRepeat)
                {
                    h = manageTileRepeat(bgTileDatas, i);
                    if (h > 0)
                    {
                        pos.x += h * 0.04f;
                        i += h;
                        v2.x = h + 1;
                    }
                }

                GameObject go = getObject(td.tileName);
                if (go != null)
                {
                    go.name = td.tileName;

                    if (go.name == "outer")
                    {
                        pos.x -= 0.04f;
                        pos.y += 0.04f;
                    }

                    //lantern has unique onsecreen behaviour - seperate script
                    if (go.name == "lantern")
                    {
                        // The lantern's setUp takes only a position, so its sprite index, scale
                        // and angle from the data are not applied.
                        go.GetComponent<HangingControl>().setUp(pos);
                    }
                    else
                    {
                        // Other background tiles use the run-widened scale and the data's angle.
                        go.GetComponent<TileDisplay>().setUp(pos, td.spriteIndex, v2.x, v2.y, td.angle);
                    }
                    bgTiles.Add(go);
                }
            }
        }

        //Active Tiles
        for (i = 0; i < activeTileDatas.Count; i++) {
            // Active tiles use the same run merging as background tiles. Several names need their
            // own component set up, and each one is recorded in activeTiles for parenting and
            // cleanup.
            TileData td = activeTileDatas[i];
            v2 = td.scale;

            pos = getPosition(td.index);

            // Same merge as for background tiles: the run is centred by moving 0.04 per extra
            // cell, and the absorbed entries are skipped.
            h = 0;
            if (td.canRepeat)
            {
                h = manageTileRepeat(activeTileDatas, i);
                if (h > 0)
                {
                    pos.x += h * 0.04f;
                    i += h;
                    v2.x = h + 1;
                }
            }

            GameObject go = getObject(td.tileName);
            if (go != null)
            {
                go.name = td.tileName;

                //various active items with additional logic
                if (td.tileName.StartsWith("tileCrumble"))
                {
                    //set spriteset based on skin
                    if(td.spriteIndex == 0)
                    {
                        //alway crumble on unique contact with bomb
                        go.GetComponent<TileCrumble>().setSpriteSet("norm");
                    }

                    // Sprite indices 0 to 3 select the sets "norm", "a", "b" and "c", which are
                    // the same letters createParticles uses. Any other index leaves the prefab's
                    // own set before setUp.
                    if (td.spriteIndex == 1)
                    {
                        //set spriteset to no contact:crumble, no bomb:crumble
                        go.GetComponent<TileCrumble>().setSpriteSet("a");
                    }

                    if (td.spriteIndex == 2)
                    {
                        //set spriteset to no contact, bomb:crumble
                        go.GetComponent<TileCrumble>().setSpriteSet("b");
                    }

                    if (td.spriteIndex == 3)
                    {
                        //set spriteset to no contact:survive, no bomb:crumble
                        go.GetComponent<TileCrumble>().setSpriteSet("c");
                    }
                    // Crumble tiles take only position and angle, so any run widening computed
                    // above is not passed to them.
                    go.GetComponent<TileCrumble>().setUp(pos, td.angle);
                }
                else if (td.tileName.StartsWith("swell"))
                {
                    // Swell tiles are moved half a cell left and up onto the grid corner. They are
                    // forced to unit scale and zero angle whatever the data says.
                    pos.x -= 0.04f;
                    pos.y += 0.04f;
                    go.GetComponent<Tile>().setUp(pos, td.spriteIndex, 1.0f, 1.0f, 0.0f);
                    go.GetComponent<SwellControl>().setSwell(1.0f);
                }
                else if (td.tileName.StartsWith("tileTurnCW"))
                {
                    // 1 is the clockwise turn direction and the tileTurnCCW branch passes -1.
                    // StartsWith("tileTurnCW") cannot match "tileTurnCCW" because the tenth
                    // character differs, so the order of the two checks does not matter.
                    go.GetComponent<CrossTurner>().setUp(pos, 1, td.spriteIndex);

                    //if any shadows are required they must be set here because they are not children of the go(the opposite is the case for other item types)
                    Transform tCross = go.transform.FindChild("CrossPart0");
                    GameObject goCross = tCross.gameObject;
                    // Both cross parts get dynamic shadows (tagged DisplayDynamic). These are left
                    // out of the static shadow flattening because the parts move.
                    createShadow(goCross, goCross.GetComponent<SpriteRenderer>().sprite, true);

                    Transform tCross2 = go.transform.FindChild("CrossPart1");
                    GameObject goCross2 = tCross2.gameObject;
                    createShadow(goCross2, goCross2.GetComponent<SpriteRenderer>().sprite, true);
                }
                else if (td.tileName.StartsWith("tileTurnCCW"))
                {
                    // Same setup as the clockwise turner, with direction -1. Its two child parts
                    // each get their own dynamic shadow.
                    go.GetComponent<CrossTurner>().setUp(pos, -1, td.spriteIndex);

                    Transform tCross = go.transform.FindChild("CrossPart0");
                    GameObject goCross = tCross.gameObject;
                    createShadow(goCross, goCross.GetComponent<SpriteRenderer>().sprite, true);

                    Transform tCross2 = go.transform.FindChild("CrossPart1");
                    GameObject goCross2 = tCross2.gameObject;
                    createShadow(goCross2, goCross2.GetComponent<SpriteRenderer>().sprite, true);
                }
                else if (td.tileName == "tileOpp")
                {
                    go.GetComponent<OppRotatingPlatform>().setUp(pos, td.spriteIndex);
                }
                else
                {
                    // Most active tiles fall through to the generic Tile setup with the merged
                    // scale and the data's angle.
                    go.GetComponent<Tile>().setUp(pos, td.spriteIndex, v2.x, v2.y, td.angle);
                }

                activeTiles.Add(go);
                // Shadows of active tiles are created non-dynamic, so flattenStaticTiles can bake
                // them into the static or wheel shadow sprites and then destroy them. The
                // cross-turner parts above are the exception.
                if (td.castShadow)
                {
                    createShadow(go, go.GetComponent<SpriteRenderer>().sprite, false);
                }
            }
        }

        //Extras
        for (i = 0; i < extrasTileDatas.Count; i++)
        {
            // Extras take no run merging and read td.scale directly. Names that getObject does not
            // know, such as rain and innerSpikes, yield null and act only as markers.
            TileData td = extrasTileDatas[i];
            GameObject go = getObject(td.tileName);
            pos = getPosition(td.index);

            if (go != null)
            {
                go.name = td.tileName;
            }

            // Only the bomb and goal branches check for null. The others rely on getObject knowing
            // the name they match.
            if (td.tileName == "bomb")
            {
                if (go != null)
                {
                    go.GetComponent<Bomb>().setUp(pos, td.spriteIndex);
                }
            }
            else if (td.tileName == "checkpoint")
            {
                // A checkpoint is only positioned, and the wheel-parenting pass skips it by name.
                go.transform.position = pos;
            }
            else if (td.tileName == "axe")
            {
                // Corner index 0 is the collider variant the axe needs for bomb hits.
                go.GetComponent<AxeControl>().setUp(pos);

                //give axe a collider for bomb hit detection
                go.GetComponent<DynamicColliderCorner>().setUpCollider(0);
            }
            else if (td.tileName == "axeLarge")
            {
                go.GetComponent<AxeLarge>().setUp(pos);
            }
            else if (td.tileName.StartsWith("spikeTouch"))
            {
                go.GetComponent<SpikeTouch>().setUp(pos, td.spriteIndex);
            }
            else if (td.tileName.StartsWith("stomp"))
            {
                // Stomp blocks always use sprite 0 at unit scale and zero angle.
                go.GetComponent<Tile>().setUp(pos, 0, 1.0f, 1.0f, 0.0f);
            }
            else if (td.tileName == "waterSwitch")
            {
                go.GetComponent<SwitchControl>().setUp(pos, td.angle);
            }
            else if (td.tileName.StartsWith("goal"))
            {
                if (go != null)
                {
                    go.GetComponent<Tile>().setUp(pos, 0, 1.0f, 1.0f, 0.0f);
                    // The sprite index encodes a clockwise orientation. 1 gives -90°, 2 gives
                    // -180° and 3 gives +90°, which equals -270°. 0 or any other value keeps the
                    // prefab's rotation.
                    if (td.spriteIndex == 1) //angle 90
                    {
                        go.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
                    }
                    else if (td.spriteIndex == 2) //angle 180
                    {
                        go.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -180.0f);
                    }
                    else if (td.spriteIndex == 3) //angle 270
                    {
                        go.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
                    }
                }
            }
            else if (td.tileName == "rain")
            {
                // A rain entry makes no object; the flag alone triggers addRain after the outer
                // circles are built.
                _gc.isRaining = true;
            }
            else if (td.tileName.StartsWith("peg"))
            {
                //place on top of wheel and have no effect on the rest of the level
                go.GetComponent<TileDisplay>().setUp(pos, 9, 1.0f, 1.0f);
                // Pegs always use sprite 9 and are drawn on the Boss sorting layer above the
                // wheel.
                go.GetComponent<SpriteRenderer>().sortingLayerName = "Boss";
                // addBoss passes the strings "leftClaw" and "rightClaw" to BossClaw.setUp, so
                // these renamed pegs are what link the claws to the level.
                if (td.tileName == "pegLeft")
                {
                    //rename to differentiate claw trigger pegs
                    go.name = "leftClaw";
                }
                else if (td.tileName == "pegRight")
                {
                    //rename to differentiate claw trigger pegs
                    go.name = "rightClaw";
                }
            }
            else if (td.tileName.StartsWith("bombSpawner"))
            {
                // r is passed as the spawner's facing: 1 normally, -1 for the flipped variant.
                float r = 1.0f;
                if (td.tileName == "bombSpawnerFlipped")
                {
                    r = -1.0f;
                }
                go.GetComponent<BombSpawner>().setUp(pos, r, 1.0f);
            }
            else if (td.tileName == "generator")
            {
                go.GetComponent<WheelGenerator>().setUp(pos);
            }
            else if (td.tileName.StartsWith("sfx"))
            {
                //an invisible sfx trigger
                go.GetComponent<TileDisplay>().setUp(pos, 0, 1.0f, 1.0f);
                // SFX triggers keep their collider-bearing object but hide the sprite.
                go.GetComponent<SpriteRenderer>().enabled = false;
            }
            else if (td.tileName == "collectable")
            {
                go.GetComponent<Collectable>().setUp(pos);
            }
            else if (td.tileName == "bossCameraTrigger")
            {
                //a land trigger which tells the camera controller to shake the screen next time the player hits the ground
                go.GetComponent<TileDisplay>().setUp(pos, 0, 1.0f, 1.0f);
                go.GetComponent<SpriteRenderer>().enabled = false;
            }
            else if (go != null)
            {
                // The fallback generic setup for extras uses the data's own scale and angle.
                go.GetComponent<Tile>().setUp(pos, td.spriteIndex, td.scale.x, td.scale.y, td.angle);
            }

            // Only non-null instances are recorded. Their shadows are dynamic, so they stay out of
            // the static shadow bake.
            if (go != null)
            {
                extras.Add(go);
                if (td.castShadow)
                {
                    createShadow(go, go.GetComponent<SpriteRenderer>().sprite, true);
                }
            }
        }

        //Opsticals
        if (obsticalTileDatas != null)
        {
            // Obstacles always use unit scale and zero angle. A path matched in
            // createLevelTileDatas is handed to the Tile as vertices.
            for (i = 0; i < obsticalTileDatas.Count; i++)
            {
                TileData td = obsticalTileDatas[i];
                pos = getPosition(td.index);

                GameObject go = getObject(td.tileName);
                if (go != null)
                {
                    go.name = td.tileName;

                    go.GetComponent<Tile>().setUp(pos, td.spriteIndex, 1.0f, 1.0f, 0.0f);
                    if (td.hasPath)
                    {
                        // td.pd holds the path attached via SetPathData when a path element shared
                        // this obstacle's index.
                        go.GetComponent<Tile>().addPath(td.pd.vertices);
                    }

                    obsticals.Add(go);
                    if (td.castShadow)
                    {
                        createShadow(go, go.GetComponent<SpriteRenderer>().sprite, true);
                    }
                }
            }
        }

        //Decorations(trees/bushes)
        if (decorationTileDatas != null)
        {
            // Decorations use the same run merging as tiles. Birds and crabs get a random facing
            // from Utils.randomPosOrNeg instead of a sprite setup.
            for (i = 0; i < decorationTileDatas.Count; i++)
            {
                TileData td = decorationTileDatas[i];
                pos = getPosition(td.index);
                v2 = td.scale;

                // Same merge as above: a run of h + 1 matching cells becomes one object centred
                // over the run.
                h = 0;
                if (td.canRepeat)
                {
                    h = manageTileRepeat(decorationTileDatas, i);
                    if (h > 0)
                    {
                        pos.x += h * 0.04f;
                        i += h;
                        v2.x = h + 1;
                    }
                }

                GameObject go = getObject(td.tileName);
                if (go != null)
                {
                    go.name = td.tileName;
                    //animating decorations are treated sepearetly
                    if (go.name == "bird")
                    {
                        // The facing comes from Utils.randomPosOrNeg, so the same level can show
                        // birds and crabs facing different ways.
                        go.GetComponent<BirdControl>().setUp(pos, Utils.randomPosOrNeg());
                    }
                    else if (go.name == "crab")
                    {
                        go.GetComponent<CrabControl>().setUp(pos, Utils.randomPosOrNeg());
                    }
                    else
                    {
                        go.GetComponent<TileDisplay>().setUp(pos, td.spriteIndex, v2.x, v2.y, td.angle);
                    }
                    decorations.Add(go);
                }
            }
        }

        // The random base for the outer circles. Each circle's setUp receives rnd plus the number
        // of circles already built, so the first gets rnd, the second rnd + 1, and so on.
        int rnd = Utils.randomDistribution(0, 4); //controls which outer circle enter and exit sequences to use

        //if multiple wheels exist then they all share the same circle sequences
        if (outerTileDatas != null)
        {
            // Each outer circle gets a full or partial collider arc chosen by its sprite index,
            // plus hatches and exit doors in its gaps. Inner spikes may also be added. All of
            // these go into outerCircles, extras or activeTiles.
            for (i = 0; i < outerTileDatas.Count; i++)
            {
                TileData td = outerTileDatas[i];
                GameObject go = getObject(td.tileName);

                if (go != null)
                {
                    // Positioned on the grid corner exactly as wheels are, so a circle and its
                    // wheel share a centre when their indices match.
                    Vector2 p = Utils.getCoordsFromIndex(td.index, _gc.numCols);
                    int xp = Mathf.FloorToInt(p.x - (_gc.numCols / 2));
                    int yp = Mathf.FloorToInt(p.y - (_gc.numRows / 2));
                    pos.x = xp * 0.08f;
                    pos.y = yp * 0.08f;
                    pos.y *= -1;

                    //create a dynamic collider for the bomb hit detection
                    DynamicColliderCircle dcc = go.AddComponent<DynamicColliderCircle>();

                    //outercircles have their size and position calculated differently,
                    //they are usually smaller than wheels so immediate contact can be made with the player. They will have a short connection to the relative wheel.
                    //Sometimes they have an exit/entrance.
                    //To account for end game hatches rear hinged partial colliders may need to be drawn
                    go.GetComponent<OuterCircleControl>().setUp(pos, rnd + outerCircles.Count);
                    // Defaults describe a closed 0°–360° arc, which is what sprite index 0 or an
                    // unlisted index produces.
                    bool isFull = true;

                    float start = 0.0f;
                    float end = 360.0f;

                    //then setup colliders
                    switch (td.spriteIndex)
                    {
                        // Cases 1 to 6 span 350°, leaving a 10° gap. In case 1 the arc runs -85°
                        // to 265°, so the gap is 265°–275°, centred on -90°, where the hatch goes.
                        // Case 1 is the only one that passes isFull = false.
                        case 1:
                            start = -85.0f;
                            end = 265.0f;
                            isFull = false;
                            addHatch(pos, -90.0f);
                            break;
                        case 2:
                            start = 95.0f;
                            end = 445.0f;
                            break;
                        case 3:
                            start = -130.0f;
                            end = 220.0f;
                            addHatch(pos, -135.0f);
                            break;
                        case 4:
                            start = -40.0f;
                            end = 310.0f;
                            addHatch(pos, -45.0f);
                            break;
                        case 5:
                            start = 140.0f;
                            end = 490.0f;
                            break;
                        case 6:
                            start = 50.0f;
                            end = 400.0f;
                            break;
                        // Cases 7 to 13 split the ring into a main arc and a second partial
                        // collider of radius 1.6. In case 7 the arcs are -40°..220° and
                        // -130°..-50°, leaving gaps at -50°..-40° and 220°..230° (that is,
                        // -140°..-130°). Their centres, -45° and -135°, get the hatches.
                        case 7:
                            start = -40.0f;
                            end = 220.0f;
                            DynamicColliderCircle c = go.AddComponent<DynamicColliderCircle>();
                            c.setUp(-130.0f, -50.0f, true);
                            c.radius = 1.6f;
                            addHatch(pos, -135.0f);
                            addHatch(pos, -45.0f);
                            break;
                        case 8:
                            start = 140.0f;
                            end = 400.0f;
                            DynamicColliderCircle c3 = go.AddComponent<DynamicColliderCircle>();
                            c3.setUp(50.0f, 130.0f, true);
                            c3.radius = 1.6f;
                            createExitDoor(pos, 45.0f);
                            break;
                        // The second arc runs 140°–220°, next to the main arc's gap at 130°–140°.
                        // The exit door goes at its centre, 135°.
                        case 9:
                            start = -130.0f;
                            end = 130.0f;
                            DynamicColliderCircle c2 = go.AddComponent<DynamicColliderCircle>();
                            c2.setUp(140.0f, 220.0f, true);
                            c2.radius = 1.6f;
                            createExitDoor(pos, 135.0f);
                            addHatch(pos, -135.0f);
                            break;
                        case 10:
                            start = 50.0f;
                            end = 310.0f;
                            DynamicColliderCircle c4 = go.AddComponent<DynamicColliderCircle>();
                            c4.setUp(-40.0f, 40.0f, true);
                            c4.radius = 1.6f;
                            createExitDoor(pos, -45.0f);
                            addHatch(pos, -45.0f);
                            break;
                        case 11:
                            start = -40.0f;
                            end = 130.0f;
                            DynamicColliderCircle c5 = go.AddComponent<DynamicColliderCircle>();
                            c5.setUp(-220.0f, -50.0f, true);
                            c5.radius = 1.6f;
                            createExitDoor(pos, 135.0f);
                            addHatch(pos, -45.0f);
                            break;
                        case 12:
                            start = -130.0f;
                            end = 40.0f;
                            DynamicColliderCircle c6 = go.AddComponent<DynamicColliderCircle>();
                            c6.setUp(50.0f, 220.0f, true);
                            c6.radius = 1.6f;
                            createExitDoor(pos, 45.0f);
                            addHatch(pos, -135.0f);
                            break;
                        case 13:
                            start = -85.0f;
                            end = 85.0f;
                            DynamicColliderCircle c7 = go.AddComponent<DynamicColliderCircle>();
                            c7.setUp(95.0f, 265.0f, true);
                            c7.radius = 1.6f;
                            createExitDoor(pos, 90.0f);
                            addHatch(pos, -90.0f);
                            break;
                        default:
                            break;
                    }

                    // Radius 1.6 covers the gap between the circle and its connection to the
                    // wheel. Partial arcs from the switch get the same radius.
                    dcc.setUp(start, end, isFull);
                    dcc.radius = 1.6f; //covers the gap between the circle and its connection to the wheel

                    // After recording, a door is placed at start - 5°, the middle of the 10° gap
                    // before the arc. For case 2 that is 90°; for a full circle it is -5°.
                    // createExitDoor drops any door whose offset points downward.
                    outerCircles.Add(go);

                    //for entrances add the door
                    createExitDoor(pos, start - 5.0f);

                    //inner spikes are implemented with a different dataset
                    for (j = 0; j < extrasTileDatas.Count; j++)
                    {
                        // innerSpikes entries are markers among the extras; getObject has no
                        // prefab for them. They apply to this circle when their cell centre lies
                        // within dcc.radius of the circle's cell centre.
                        TileData spike = extrasTileDatas[j];
                        if (spike.tileName == "innerSpikes" && Utils.distance(getPosition(spike.index), getPosition(td.index)) < dcc.radius)
                        {
                            // With a gap, spikes are laid in two runs that keep clear of the gap
                            // edges. For case 7 (-40..220) the runs are -35..218 and 235..308. For
                            // a 350° arc such as case 2 (95..445) the second range, 460..443, is
                            // empty, so only one run is placed.
                            if(end - start < 360)
                            {
                                //allow space for grounding if entrance
                                createWheelInnerSpikes(getPosition(td.index), start + 5, end - 2);
                                // The second run starts 15° past the main arc's end and stops 12°
                                // short of one full turn from start.
                                createWheelInnerSpikes(getPosition(td.index), end + 15, start + 348);
                            }
                            else
                            {
                                createWheelInnerSpikes(getPosition(td.index), start, end);
                            }
                        }
                    }
                } 
            }
        }

        // Rain is added after the outer circles; its tiles go into extras, and the parenting pass
        // skips them by tag.
        if (_gc.isRaining)
        {
            addRain();
        }

        //clouds require a different sorting layer
        if (cloudTileDatas != null)
        {
            // Clouds are positioned per cell and configured by sprite index only. The scale read
            // into v2 is not passed on.
            for (i = 0; i < cloudTileDatas.Count; i++)
            {
                TileData td = cloudTileDatas[i];
                pos = getPosition(td.index);
                v2 = td.scale;
            
                GameObject go = getObject(td.tileName);
                if (go != null)
                {
                    go.name = td.tileName;
                    go.GetComponent<CloudControl>().setUp(pos, td.spriteIndex);
                    clouds.Add(go);
                }
            }
        }

        //add tile dating for 9-slice type sprites
        if (waterTileDatas != null)
        {
            // Each water entry becomes a horizontal strip of abutting tiles spanning the level
            // width, with a stretched sea-fill sprite beneath it.
            for (i = 0; i < waterTileDatas.Count; i++)
            {
                TileData td = waterTileDatas[i];
                // numCols / 9 is integer division, so CeilToInt does nothing. For 40 columns that
                // gives 4, plus 1 makes 5, and the inclusive loop below places 6 tiles.
                int numRepeats = Mathf.CeilToInt(_gc.numCols / 9);
                numRepeats += 1;

                GameObject go = getObject(td.tileName);
                pos = getPosition(td.index);

                //modify initial water height based on whether a wheel in on the same y index
                if (td.tileName != "dormantWater")
                {
                    // A surface whose y lies within a wheel's radius of that wheel's centre snaps
                    // to the centre's height. If several wheels qualify, the last one in the list
                    // wins.
                    for (n = 0; n < wheels.Count; n++)
                    {
                        GameObject wheel = wheels[n];
                        float wheelDif = Mathf.Abs(pos.y - wheel.transform.position.y);
                        if (wheelDif <= wheel.GetComponent<WheelControl>().radius)
                        {
                            pos.y = wheel.transform.position.y;
                        }
                    }

                    // Only surface water sets these; dormantWater leaves hasWater false and the
                    // waterline unchanged.
                    _gc.hasWater = true;
                    _gc.waterline = pos.y;
                }

                //water is shifted half a screen to the left so it spans the full width
                pos.x = _gc.numCols * 0.08f * -0.5f;

                //the first go is not used - the loop below places the actual ones in the level
                Destroy(go);

                // The loop runs from 0 to numRepeats inclusive, giving numRepeats + 1 tiles. Each
                // starts where the previous sprite ended, and the first surface tile is marked as
                // the controller for the whole water strip.
                for (j = 0; j <= numRepeats; j++)
                {
                    go = getObject(td.tileName);
                    go.name = td.tileName;

                    //place the gameobject
                    go.transform.position = pos;
                    water.Add(go);

                    //modify the first gameobject so that it can be used to control the whole water transform
                    if (j == 0 && go.name != "dormantWater")
                    {
                        go.GetComponent<WaterControl>().controller = true;
                    }

                    //move the placement postion to the end of the current tile
                    pos.x += go.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

                    //add bubbling for all waterline(non-dormant) tiles
                    if (go.name != "dormantWater")
                    {
                        // One bubble per surface tile starts at the tile's right edge, 2 to 26
                        // cells (0.16 to 2.08 units) below the surface.
                        Vector3 waterBubblePos = pos;
                        waterBubblePos.y -= (0.08f * Utils.randomDistribution(2, 26));
                        addWaterBubbles(new Vector3(pos.x,waterBubblePos.y,waterBubblePos.z),1); //ouside screen bounds
                    }
                }

                //add a stretchy sea-base sprite
                GameObject seaFillGo = GameObject.Instantiate(SeaFillPF);
                pos.x = Mathf.Floor(_gc.numCols * 0.08f * -0.5f);

                //offset from the main water so that bubbling can pop over screen bounds
                pos.y -= go.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
                seaFillGo.transform.position = pos;
                Vector3 seaScale = seaFillGo.transform.localScale;
                // The x scale is numRepeats / 0.08, for example 5 / 0.08 = 62.5.
                seaScale.x = numRepeats / 0.08f;

                Vector2 seaBasePos = Utils.getCoordsFromIndex(td.index, _gc.numCols);

                //water base extends to bottom of the screen for all central water positions
                if (go.name != "dormantWater")
                {
                    // Central water fills downward to the bottom. The y scale is 16 + numRows -
                    // (row - 1). For example, 60 rows at row 21 give 16 + 60 - 20 = 56.
                    seaScale.y = 16 + (_gc.numRows - (seaBasePos.y - 1));
                }
                else
                {
                    // Dormant water gets a fixed depth of 16 in local scale.
                    seaScale.y = 16;
                }
                // Setting the parent afterwards keeps the fill's world position and scale. Unity
                // destroys children with their parent, so cleanUp removes the fill through the
                // water list.
                seaFillGo.transform.localScale = seaScale;

                //place the base below the surface water
                seaFillGo.transform.parent = go.transform;
            }
        }

        //set transform parent aligning level items to wheels
        float d = 0.0f;
        // Attaches everything within a wheel's radius to that wheel so it turns with it. An item
        // inside several wheels ends up under the last one in the list. Foreground extras and
        // decorations outside a wheel are marked for static flattening; with no wheels nothing is
        // marked.
        for (i = 0; i < wheels.Count; i++)
        {
            GameObject wheelGo = wheels[i];

            //background
            for (j = 0; j < bgTiles.Count; j++)
            {
                GameObject goTemp = bgTiles[j];

                //skip modification to borders tile - these are static layer
                if (goTemp.name != "outer")
                {
                    // Compares the world distance from the wheel's centre with
                    // WheelControl.radius, and does so for every category below except outer
                    // circles.
                    d = Utils.distance(goTemp.transform.position,wheelGo.transform.position);
                    if(d <= wheelGo.GetComponent<WheelControl>().radius)
                    {
                        goTemp.transform.parent = wheelGo.transform;
                    }
                }

            }

            for (j = 0; j < activeTiles.Count; j++)
            {
                GameObject goTemp = activeTiles[j];
                d = Utils.distance(goTemp.transform.position, wheelGo.transform.position);
                if (d <= wheelGo.GetComponent<WheelControl>().radius)
                {
                    goTemp.transform.parent = wheelGo.transform;
                }
            }

            for (j = 0; j < extras.Count; j++)
            {
                // Extras include the hatches, doors and rain added earlier, so they are filtered
                // here by name and tag.
                GameObject goTemp = extras[j];

                //checkpoints are excluded here as they are a special case
                if (goTemp.name == "checkpoint" || goTemp.name == "start" || goTemp.tag == "Detach" || goTemp.tag == "Rain")
                {
                    continue;
                }
                // start and checkpoint objects are skipped by name, and anything tagged Detach or
                // Rain by tag.
                d = Utils.distance(goTemp.transform.position, wheelGo.transform.position);
                if (d <= wheelGo.GetComponent<WheelControl>().radius)
                {
                    goTemp.transform.parent = wheelGo.transform;
                }
                else if (goTemp.GetComponent<SpriteRenderer>().sortingLayerName == "Foreground")
                {
                    // The DisplayStatic tag and ForegroundStatic layer are how flattenStaticTiles
                    // finds and captures these objects. It destroys them afterwards, leaving only
                    // the baked sprite.
                    goTemp.tag = "DisplayStatic";
                    goTemp.layer = LayerMask.NameToLayer("ForegroundStatic");
                }
            }

            for (j = 0; j < obsticals.Count; j++)
            {
                GameObject goTemp = obsticals[j];
                d = Utils.distance(goTemp.transform.position, wheelGo.transform.position);
                if (d <= wheelGo.GetComponent<WheelControl>().radius)
                {
                    goTemp.transform.parent = wheelGo.transform;
                }
            }

            for (j = 0; j < decorations.Count; j++)
            {
                GameObject goTemp = decorations[j];
                d = Utils.distance(goTemp.transform.position, wheelGo.transform.position);
                // Decorations get a 0.01-unit tolerance, so an item up to 0.01 beyond the radius
                // still joins the wheel.
                if (d - 0.01f <= wheelGo.GetComponent<WheelControl>().radius)
                {
                    goTemp.transform.parent = wheelGo.transform;
                }
                else if (goTemp.GetComponent<SpriteRenderer>().sortingLayerName == "Foreground")
                {
                    goTemp.tag = "DisplayStatic";
                    goTemp.layer = LayerMask.NameToLayer("ForegroundStatic");
                }
            }

            for (j = 0; j < outerCircles.Count; j++)
            {
                GameObject goTemp = outerCircles[j];
                d = Utils.distance(goTemp.transform.position, wheelGo.transform.position);
                // An outer circle counts as this wheel's when their centres are within one cell
                // (0.08). Only its display part is tied to the wheel, through
                // setDisplayTransformParent.
                if (d <= 0.08f)
                {
                    goTemp.GetComponent<OuterCircleControl>().setDisplayTransformParent(wheelGo.transform);
                }
            }

            for (j = 0; j < shadows.Count; j++)
            {
                GameObject goTemp = shadows[j];
                d = Utils.distance(goTemp.transform.position, wheelGo.transform.position);
                // Shadows are attached by their own positions, which ShadowControl derived from
                // the objects that cast them.
                if (d <= wheelGo.GetComponent<WheelControl>().radius)
                {
                    goTemp.transform.parent = wheelGo.transform;
                }
            }
        }
    }

    //Combines level items into single sprites for display, using a layered mask. These gameobjects cannot be interacted with.
    public void flattenLayers()
    {
        // The wheel pass must come first: it tags static wheel shadows Nullify, and the static
        // pass later destroys every Nullify shadow.
        flattenWheelTiles();
        flattenStaticTiles();
    }

    //Merges tiles on and within wheels into a single sprite
    //Collider(on parent) use these tile databases
    private void flattenWheelTiles()
    {
        int i = 0;
        // For each wheel, its Foreground and ElementsBackground descendants, and its static
        // shadows, are moved to culling layers. Snapshot captures each layer into a sprite, and
        // the captured objects are destroyed.
        foreach (GameObject wheel in wheels)
        {
            //move the camera and perform a texture crop at maximum resolution
            Transform[] gos = wheel.GetComponentsInChildren<Transform>();
            // Layers are chosen from each sprite's sorting layer so that each Snapshot culling
            // mask picks up exactly one group.
            for (i = 0; i < gos.Length; i++)
            {
                GameObject go = gos[i].gameObject;
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr)
                {
                    if (sr.sortingLayerName == "Foreground")
                    {
                        go.layer = LayerMask.NameToLayer("Foreground");
                    }
                    else if (sr.sortingLayerName == "ElementsBackground")
                    {
                        go.layer = LayerMask.NameToLayer("ElementsBackground");
                    }
                    else if (sr.sortingLayerName == "Shadow" &&  go.tag != "DisplayDynamic")
                    {
                        //this if for static shadows
                        go.layer = LayerMask.NameToLayer("ShadowDynamic");
                        // Static shadows are captured into the wheel's shadow sprite here but not
                        // destroyed. The Nullify tag makes flattenStaticTiles destroy them later.
                        go.tag = "Nullify";
                    }
                }
            }

            // The capture keeps the main camera's z and centres x and y on the wheel.
            Vector3 wheelPos = Camera.main.transform.position;
            wheelPos.x = wheel.transform.position.x;
            wheelPos.y = wheel.transform.position.y;

            Sprite wheelSprite = wheel.GetComponent<SpriteRenderer>().sprite;

            Rect wheelRect = wheelSprite.rect;
            // Each capture uses the wheel sprite's pixel rect with a centred pivot at 100 pixels
            // per unit, so the baked sprite matches the wheel's size and sits on its centre.
            Sprite foreGroundSprite = Snapshot.GetSprite(wheelPos, wheelRect, wheelRect, new Vector2(0.5f, 0.5f), 100, Snapshot.StringToCullingMask("Foreground"), true);
            Sprite shadowGroundSprite = Snapshot.GetSprite(wheelPos, wheelRect, wheelRect, new Vector2(0.5f, 0.5f), 100, Snapshot.StringToCullingMask("ShadowDynamic"), true);
            GameObject groundGo = new GameObject("Foreground");
            // With no parent, localPosition is the world position. Parenting later keeps it, so
            // the baked sprite stays on the wheel centre.
            groundGo.transform.localPosition = wheel.transform.position;
            SpriteRenderer groundSr = groundGo.AddComponent<SpriteRenderer>();
            groundSr.sortingLayerName = "Foreground";
            groundSr.sprite = foreGroundSprite;

            GameObject shadowGo = new GameObject("ShadowGroup");
            shadowGo.transform.localPosition = wheel.transform.position;
            SpriteRenderer shadowSr = shadowGo.AddComponent<SpriteRenderer>();
            shadowSr.sortingLayerName = "Shadow";
            shadowSr.sprite = shadowGroundSprite;
            OffSetMovement shadowOSM = shadowGo.AddComponent<OffSetMovement>();
            // OffSetMovement with 0.05 by 0.05 offsets the baked shadow from the wheel's
            // transform, standing in for the individual shadow offsets.
            shadowOSM.setUp(wheel.transform,0.05f,0.05f);

            //add background elements warped with the wheel
            Sprite bgSprite = Snapshot.GetSprite(wheelPos, wheelRect, wheelRect, new Vector2(0.5f, 0.5f), 100, Snapshot.StringToCullingMask("ElementsBackground"), true);
            GameObject bgGo = new GameObject("ElementsBackground");
            bgGo.transform.localPosition = wheel.transform.position;
            SpriteRenderer bgSr = bgGo.AddComponent<SpriteRenderer>();
            bgSr.sortingLayerName = "ElementsBackground";
            bgSr.sprite = bgSprite;

            //remove flattened gameobjects
            for (i = gos.Length - 1; i >= 0; i--)
            {
                // GetComponentsInChildren lists parents before their children. Walking backwards
                // therefore destroys children first and never touches a child already removed with
                // its parent.
                GameObject go = gos[i].gameObject;
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr)
                {
                    if (sr.sortingLayerName == "Foreground")
                    {
                        DestroyImmediate(go);
                    }
                    else if (sr.sortingLayerName == "ElementsBackground")
                    {
                        DestroyImmediate(go);
                    }
                }
            }

            //place within wheel
            groundGo.transform.parent = wheel.transform;
            // Parenting the three baked sprites to the wheel makes them rotate with it, replacing
            // the destroyed tiles.
            shadowGo.transform.parent = wheel.transform;
            bgGo.transform.parent = wheel.transform;
        }
    }

    //Merges tiles into a single sprite(stationary) ignoring those on wheels
    //No colliders on tiles - only used for visual representation
    private void flattenStaticTiles()
    {
        int i = 0;
        // Static content is captured around the world origin, keeping the camera's z.
        Vector3 capturePos = Camera.main.transform.position;
        capturePos.x = 0.0f;
        capturePos.y = 0.0f;

        // Collects every active object tagged DisplayStatic in the scene. These are the
        // out-of-wheel Foreground extras and decorations tagged by createLevel's parenting pass.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("DisplayStatic");

        // The bounds start at zero, so the measured box always contains the origin. An empty set
        // leaves width and height at zero and skips the capture.
        float minX = 0.0f;
        float maxX = 0.0f;
        float minY = 0.0f;
        float maxY = 0.0f;

        //go through static gameobjects detecting boundaries
        for (i = gos.Length - 1; i >= 0; i--)
        {
            GameObject go = gos[i];
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if(sr.bounds.min.x < minX)
            {
                minX = sr.bounds.min.x;
            }
            if (sr.bounds.max.x > maxX)
            {
                maxX = sr.bounds.max.x;
            }
            if (sr.bounds.min.y < minY)
            {
                minY = sr.bounds.min.y;
            }
            if (sr.bounds.max.y > maxY)
            {
                maxY = sr.bounds.max.y;
            }
        }

        //increments of whole pixels up to be safe
        Rect normRect = new Rect();
        float width = maxX - minX;
        float height = maxY - minY;
        // The rect is doubled because it is centred on the origin: each side must reach the
        // farther extreme. For x from -3.2 to 2.0 the width is 5.2, and Floor(520) * 2 = 1040
        // pixels covers ±5.2 units at 100 pixels per unit.
        normRect.width = Mathf.Floor(width*100) * 2;
        normRect.height = Mathf.Floor(height*100) * 2;
        normRect.x = 0.0f;
        normRect.y = 0.0f;

        // A zero-size rect means nothing static was found, and no capture is made.
        if (normRect.width > 0 && normRect.height > 0)
        {
            Sprite sprite = Snapshot.GetSprite(capturePos, normRect, normRect, new Vector2(0.5f, 0.5f), 100, Snapshot.StringToCullingMask("ForegroundStatic"), true);
            GameObject go = new GameObject("ForegroundStatic");
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sortingLayerName = "Foreground";
            sr.sprite = sprite;
        }

        //don't destroy wheel items

        //Shadows

        //have boundaries tailored closely to tightly packed static shadows. This is important to avoid snapshot artefacts.
        minX = 0.0f;
        maxX = 0.0f;
        minY = 0.0f;
        maxY = 0.0f;

        //go through shadow gameobjects detecting boundaries
        for (i = shadows.Count - 1; i >= 0; i--)
        {
            GameObject go = shadows[i];
            if (go != null)
            {
                // Dynamic shadows are put on the Default layer and skipped, so they are neither
                // measured nor destroyed.
                if (go.tag == "DisplayDynamic")
                {
                    //exclude gameobjects which are on wheels
                    go.layer = LayerMask.NameToLayer("Default");
                    continue;
                }
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr.bounds.min.x < minX)
                {
                    minX = sr.bounds.min.x;
                }
                if (sr.bounds.max.x > maxX)
                {
                    maxX = sr.bounds.max.x;
                }
                if (sr.bounds.min.y < minY)
                {
                    minY = sr.bounds.min.y;
                }
                if (sr.bounds.max.y > maxY)
                {
                    maxY = sr.bounds.max.y;
                }
                // Every other shadow is measured and tagged Nullify. That includes static shadows
                // on wheels, which are already on the ShadowDynamic layer, so they affect only the
                // bounds.
                go.tag = "Nullify";
            }
        }

        //increments of whole pixels up to be safe
        width = maxX - minX;
        height = maxY - minY;
        // Centred on the origin like the foreground rect above, so doubled too. The resulting
        // sprite is offset 0.05 down and to the left.
        normRect.width = Mathf.Floor(width* 100) * 2;
        normRect.height = Mathf.Floor(height* 100) * 2;
        if (normRect.width > 0 && normRect.height > 0)
        {
            Sprite sprite = Snapshot.GetSprite(capturePos, normRect, normRect, new Vector2(0.5f, 0.5f), 100, Snapshot.StringToCullingMask("ShadowStatic"), true);
            GameObject shadowGo = new GameObject("ShadowStatic");
            // Static shadows are captured at the origin and then placed 0.05 down and to the left.
            shadowGo.transform.position = new Vector3(-0.05f,-0.05f,0.0f);
            SpriteRenderer shadowSr = shadowGo.AddComponent<SpriteRenderer>();
            shadowSr.sortingLayerName = "Shadow";
            shadowSr.sprite = sprite;
        }


        //remove flattened shadows
        for (i = shadows.Count - 1; i >= 0; i--)
        {
            GameObject go = shadows[i];
            // DestroyImmediate leaves the references in shadows. Unity's overloaded null
            // comparison treats them as null afterwards, which the go != null checks rely on.
            if (go != null && go.tag == "Nullify")
            {
                DestroyImmediate(shadows[i]);
            }
        }

        //remove flattened objects
        for (i = gos.Length - 1; i >= 0; i--)
        {
            // Removes every DisplayStatic object found at the start. The ForegroundStatic sprite
            // created above has no tag and was not in that array.
            GameObject go = gos[i];
            DestroyImmediate(go);
        }
    }

    //Every tile data item contains its index, not its position
    private Vector3 getPosition(int tileIndex)
    {
        // Converts a row-major index to the centre of its 0.08-unit cell, relative to the grid
        // centre, with rows growing downward. With 40 × 30 and coordinates (25, 10): xp = 5 gives
        // 0.36, and yp = -5 gives -0.44, which flips to 0.44.
        Vector3 p = new Vector3(0, 0, 0);

        Vector2 v = Utils.getCoordsFromIndex(tileIndex, _gc.numCols);
        int xp = Mathf.CeilToInt(v.x - (_gc.numCols / 2));
        int yp = Mathf.CeilToInt(v.y - (_gc.numRows / 2));
        p.x = xp * 0.08f - 0.04f;
        p.y = yp * 0.08f - 0.04f;
        p.y *= -1;

        return p;
    }

    //Returns a single instance of a compound level item
    //Simple items are instantiated immediately in the initial XML => gameObject step
    private GameObject getObject(string type)
    {
        // Each call instantiates a new prefab copy that the caller must record in a list for
        // cleanUp to remove. Names not listed, plus min and max, return null, and most callers
        // check for that.
        GameObject go = null;

        switch (type)
        {
            case "img":
                go = GameObject.Instantiate(ImageBGPF);
                break;
            case "outerCurve":
                go = GameObject.Instantiate(OuterCirclePF);
                break;
            case "wheel":
                go = GameObject.Instantiate(WheelPF);
                break;
            case "bgTile":
                go = GameObject.Instantiate(BGTilePF);
                break;
            case "bgDarkTile":
                go = GameObject.Instantiate(BGDarkTilePF);
                break;
            case "lantern":
                go = GameObject.Instantiate(LanternPF);
                break;
            case "foli1":
                go = GameObject.Instantiate(Foliage1PF);
                break;
            case "foli2":
                go = GameObject.Instantiate(Foliage2PF);
                break;
            case "foli3":
                go = GameObject.Instantiate(Foliage3PF);
                break;
            case "foli4":
                go = GameObject.Instantiate(Foliage4PF);
                break;
            case "foli5":
                go = GameObject.Instantiate(Foliage5PF);
                break;
            case "foli6":
                go = GameObject.Instantiate(Foliage6PF);
                break;
            case "foli7":
                go = GameObject.Instantiate(Foliage7PF);
                break;
            case "foli8":
                go = GameObject.Instantiate(Foliage8PF);
                break;
            case "foli9":
                go = GameObject.Instantiate(Foliage9PF);
                break;
            case "foli10":
                go = GameObject.Instantiate(Foliage10PF);
                break;
            case "foli11":
                go = GameObject.Instantiate(Foliage11PF);
                break;
            case "foli12":
                go = GameObject.Instantiate(Foliage12PF);
                break;
            case "foli13":
                go = GameObject.Instantiate(Foliage13PF);
                break;
            case "foli14":
                go = GameObject.Instantiate(Foliage14PF);
                break;
            case "foli15":
                go = GameObject.Instantiate(Foliage15PF);
                break;
            case "foli16":
                go = GameObject.Instantiate(Foliage16PF);
                break;
            case "foliBg1":
                go = GameObject.Instantiate(FoliageBg1PF);
                break;
            case "wood":
                go = GameObject.Instantiate(WoodBGPF);
                break;
            case "scaff":
                go = GameObject.Instantiate(ScaffoldsPF);
                break;
            case "tileRect":
                go = GameObject.Instantiate(TileRectPF);
                break;
            case "spikeTriggerRect0":
            case "spikeTriggerRect1":
            case "spikeTriggerRect2":
            case "spikeTriggerRect3":
                go = GameObject.Instantiate(TileSpikeTriggerRectPF);
                break;
            case "tilePoly":
                go = GameObject.Instantiate(TilePolyPF);
                break;
            case "tileCurve":
                go = GameObject.Instantiate(TileCurvePF);
                break;
            case "tileCorner":
                go = GameObject.Instantiate(TileCornerPF);
                break;
            case "tilePeg":
            case "spikePeg":
                go = GameObject.Instantiate(TilePegPF);
                break;
            case "spikeTriggerPeg":
                go = GameObject.Instantiate(TilePegTriggerSpikePf);
                break;
            case "tileCrumble":
                go = GameObject.Instantiate(TileCrumblePF);
                break;
            case "slide":
                go = GameObject.Instantiate(SliderBlockPF);
                break;
            case "openBox":
                go = GameObject.Instantiate(SliderOpenBoxPF);
                break;
            case "goal":
                go = GameObject.Instantiate(GoalPF);
                break;
            case "start":
                go = GameObject.Instantiate(StartPF);
                break;
            case "checkpoint":
                go = GameObject.Instantiate(CheckpointPF);
                break;
            case "bg":
                go = GameObject.Instantiate(StartPF);
                break;
            case "min":
            case "max":
                // min and max are recognised names that deliberately produce no object.
                go = null;
                break;
            case "stompSmall":
                go = GameObject.Instantiate(StompBlockSmallPF);
                break;
            case "stompBig":
                go = GameObject.Instantiate(StompBlockBigPF);
                break;
            case "tileMove":
                go = GameObject.Instantiate(TileMovingPF);
                break;
            case "spikesMove":
                go = GameObject.Instantiate(SpikeMovingPF);
                break;
            case "spike":
                go = GameObject.Instantiate(TileSpikePF);
                break;
            case "spikeTouch":
                go = GameObject.Instantiate(SpikeTouchPF);
                break;
            case "sheath":
                go = GameObject.Instantiate(TouchSpikeSheathTilePF);
                break;
            case "swell":
                go = GameObject.Instantiate(SwellTilePF);
                // Requesting a swell tile is what marks the level as having a sponge; createLevel
                // resets that flag first.
                _gc.hasSponge = true;
                break;
            case "tileTurnCW":
            case "tileTurnCCW":
                go = GameObject.Instantiate(CrossTurnerPF);
                break;
            case "tileOpp":
                go = GameObject.Instantiate(OppRotatingPF);
                break;
            case "bomb":
                go = GameObject.Instantiate(BombPF);
                break;
            case "axe":
                go = GameObject.Instantiate(AxePF);
                break;
            case "axeLarge":
                go = GameObject.Instantiate(AxeLargePF);
                break;
            case "winchDoor":
                go = GameObject.Instantiate(WinchDoorPF);
                break;
            case "t":
                go = GameObject.Instantiate(FrontStaticDisplayTilePF);
                break;
            case "tt":
                go = GameObject.Instantiate(FrontFlipDisplayTilePF);
                break;
            case "dt":
                go = GameObject.Instantiate(TopStaticDisplayTilePF);
                break;
            case "h":
                go = GameObject.Instantiate(TopNonStaticDisplayTilePF);
                break;
            case "tube":
                go = GameObject.Instantiate(TubePF);
                break;
            case "net":
                go = GameObject.Instantiate(NettingPF);
                break;
            case "lure":
                go = GameObject.Instantiate(LurePF);
                break;
            case "pulley":
                go = GameObject.Instantiate(PulleyTopPF);
                break;
            case "pulleyRope":
                go = GameObject.Instantiate(PulleyBtmPF);
                break;
            case "c":
                go = GameObject.Instantiate(CloudOverlayPF);
                break;
            case "nc":
                go = GameObject.Instantiate(CloudNightOverlayPF);
                break;
            case "waterline":
                go = GameObject.Instantiate(SeaPF);
                break;
            case "dormantWater":
                go = GameObject.Instantiate(SeaAnimPF);
                break;
            case "waterSwitch":
                go = GameObject.Instantiate(WaterSwitchPF);
                break;
            case "bird":
                go = GameObject.Instantiate(BirdPF);
                break;
            case "crab":
                go = GameObject.Instantiate(CrabPF);
                break;
            case "pegLeft":
            case "pegRight":
                // Both claw pegs share the top static display prefab; createLevel tells them apart
                // afterwards by renaming them.
                go = GameObject.Instantiate(TopStaticDisplayTilePF);
                break;
            case "bombSpawner":
            case "bombSpawnerFlipped":
                go = GameObject.Instantiate(BombSpawnerPF);
                break;
            case "generator":
                go = GameObject.Instantiate(WheelGeneratorPF);
                break;
            case "sfxGiggle":
                go = GameObject.Instantiate(SFXTriggerPF);
                break;
            case "bossCameraTrigger":
                go = GameObject.Instantiate(BossCameraTriggerPF);
                break;
            case "collectable":
                go = GameObject.Instantiate(CollectablePF);
                break;
            default:
                break;
        }

        return go;
    }

    //Used if the boss battle game logic is initiated
    public void addBoss()
    {
        //the boss claws are tied to the claws of the external wheel - make sure the left claw comes first in the intial XML strings

        GameObject leftClaw = GameObject.Instantiate(BossClawLeftPF);
        // The name passed here must match a peg renamed in createLevel, so createLevel must run
        // first.
        leftClaw.GetComponent<BossClaw>().setUp("leftClaw",this, _gc);
        GameObject rightClaw = GameObject.Instantiate(BossClawRightPF);
        rightClaw.GetComponent<BossClaw>().setUp("rightClaw",this, _gc);
        // Each claw is parented to a wheel whose radius contains the position setUp gave it. If
        // several contain it, the last wheel wins.
        for (int i = 0; i < wheels.Count; i++)
        {
            GameObject wheel = wheels[i];
            float d = Utils.distance(leftClaw.transform.position, wheel.transform.position);
            if (d <= wheel.GetComponent<WheelControl>().radius)
            {
                leftClaw.transform.parent = wheel.transform;
            }
            d = Utils.distance(rightClaw.transform.position, wheel.transform.position);
            if (d <= wheel.GetComponent<WheelControl>().radius)
            {
                rightClaw.transform.parent = wheel.transform;
            }
        }

        GameObject boss = GameObject.Instantiate(BossBodyPF);
        // The boss body receives both claw components so it can drive them.
        boss.GetComponent<BossControl>().setUp(this, _gc, leftClaw.GetComponent<BossClaw>(), rightClaw.GetComponent<BossClaw>());
    }

    //used if an exit door is present
    private void addHatch(Vector3 pos, float angle)
    {
        // Places a hatch 1.71 units from the circle centre along the angle, turned 90° from that
        // direction.
        float dist = 1.71f;

        Vector2 v = Utils.vectorFromAngle(angle, dist);
        Vector3 pos3 = pos;
        pos3.x += v.x;
        pos3.y += v.y;

        GameObject hatch = GameObject.Instantiate(ExitHatchPF);
        hatch.transform.position = pos3;
        hatch.transform.rotation = Quaternion.Euler(0, 0, angle + 90);
        // Recorded in extras, so it goes through the wheel-parenting pass like any other extra.
        extras.Add(hatch);
    }

    //used if the player is to fall by robbing a winched joint
    private void addWinchFrameLights(GameObject wheel)
    {
        WheelControl wc = wheel.GetComponent<WheelControl>();
        float angle = -180;
        Vector2 vec;
        Vector3 p = wheel.transform.position;
        // Eight lights at -180°, -135°, …, 135°, each 1.72 units from the wheel centre. Unlike
        // addHatch, the y offset is subtracted, which mirrors the angles vertically.
        for (; angle < 180; angle += 45)
        {
            p = wheel.transform.position;

            vec = Utils.vectorFromAngle(angle, 1.72f);
            p.x += vec.x;
            p.y -= vec.y;

            GameObject go = GameObject.Instantiate(FrameLightPF);
            go.GetComponent<FrameLightControl>().setUp(wc, p , angle);
            decorations.Add(go);
        }
    }

    //All tiles with castShadows set to true use a seperate shadow which is offset half a pixel down and to the right
    //Shadows are not world interactable
    private void createShadow(GameObject go, Sprite s, bool isDynamic = false)
    {
        // ShadowControl gets the sprite and the caster's transform and object. The shadow is
        // recorded in shadows for parenting, flattening and cleanup.
        GameObject shadowGo = GameObject.Instantiate(ShadowPF);
        shadowGo.GetComponent<ShadowControl>().setSprite(s, go.transform, go);
        // The DisplayDynamic tag keeps a shadow out of both flattening passes, so moving objects
        // keep a live shadow.
        if (isDynamic)
        {
            shadowGo.tag = "DisplayDynamic";
        }
        shadows.Add(shadowGo);
    }

    //Creates the player and positions them on a wheel(or not if player is not on a wheel)
    public GameObject createPlayer()
    {
        // Needs an object tagged StartPoint; its sprite is hidden and it marks the spawn point.
        GameObject startTile = GameObject.FindWithTag("StartPoint");
        //don't render start tile
        startTile.GetComponent<SpriteRenderer>().enabled = false;

        // After a checkpoint, the start marker itself is moved there, so later lookups of
        // StartPoint also get the checkpoint.
        if (_gc.checkpointReached)
        {
            startTile.transform.position = _gc.GetCheckpoint().position;
        }

        _gc.resetClock = true;
        bool parentedToWheel = false;

        GameObject player = GameObject.Instantiate(PlayerPF);

        // Every wheel's withPlayer flag is set: true for each wheel whose radius contains the
        // spawn point, false for the rest.
        for (int i = 0; i < wheels.Count; i++)
        {
            GameObject wheel = wheels[i];
            float d = Utils.distance(startTile.transform.position, wheel.transform.position);

            //if wheel is near enough
            if (d <= wheel.GetComponent<WheelControl>().radius)
            {
                player.transform.position = startTile.transform.position;
                player.transform.parent = wheel.transform;
                wheel.GetComponent<WheelControl>().withPlayer = true;
                // The camera aims 0.2 below the wheel centre, clamped by the controller, with z
                // fixed at -10.
                Vector2 p = new Vector2(wheel.transform.position.x, wheel.transform.position.y - 0.2f);
                parentedToWheel = true;

                //center the camera
                p = _gc.clampCameraToScreen(p);
                Camera.main.transform.position = new Vector3(p.x, p.y, -10);
            }
            else
            {
                wheel.GetComponent<WheelControl>().withPlayer = false;
            }
        }

        //if not initiate on a wheel slightly raise from the start position
        if (!parentedToWheel)
        {
            // Off-wheel spawns aim the camera 0.3 below the start point, without clamping.
            player.transform.position = startTile.transform.position;
            Vector2 p = new Vector2(startTile.transform.position.x, startTile.transform.position.y - 0.3f);
            Camera.main.transform.position = new Vector3(p.x, p.y, -10);
        }

        return player;
    }

    //Called from wheel control when player on wheel above configured speed
    public void createPlayerDeathAnim(Transform t, WheelControl wc)
    {
        // The respawn point is one cell (0.08) above the start marker, or the checkpoint position
        // once a checkpoint is reached.
        GameObject startTile = GameObject.FindWithTag("StartPoint");
        Vector3 checkpointPos = startTile.transform.position;
        checkpointPos.y += 0.08f;

        //death object will catch same unity camera position as player
        if (_gc.checkpointReached)
        {
            checkpointPos = _gc.GetCheckpoint().position;
        }
        GameObject deathVisual = GameObject.Instantiate(PlayerDeathAnimPF);
        deathVisual.GetComponent<GirlDeathControl>().setUp(t, checkpointPos, wc);
        createDeathParticals(t.position);

        int rand = 0;

        // Values 1, 2 and 3 pick the first three cries, and any other value plays the fourth.
        rand = Utils.randomDistribution(1, 4);
        if (rand == 1)
        {
            SoundManager.PlaySFX(SoundManager.SFXTypes.boy_aw_1, 0.6f, Utils.varyPitch());
        }
        else if (rand == 2)
        {
            SoundManager.PlaySFX(SoundManager.SFXTypes.boy_aw_2, 0.6f, Utils.varyPitch());
        }
        else if(rand == 3)
        {
            SoundManager.PlaySFX(SoundManager.SFXTypes.boy_aw_3, 0.6f, Utils.varyPitch());
        }
        else
        {
            SoundManager.PlaySFX(SoundManager.SFXTypes.boy_aw_4, 0.6f, Utils.varyPitch());
        }
    }

    //create spikes on the inside of the wheel - based on a discrete image raised to a circle
    private void createWheelInnerSpikes(Vector3 pos, float fromAngle, float toAngle)
    {
        // Moves the cell-centre position back onto the grid corner that wheels use, undoing
        // getPosition's half-cell offset.
        pos.x += 0.04f;
        pos.y -= 0.04f;

        for (int i = 0; i < wheels.Count; i++)
        {
            GameObject wheel = wheels[i];
            float d = Utils.distance(pos, wheel.transform.position);
            // Only wheels containing that corner get spikes; r is the wheel radius less 0.04.
            float r = wheel.GetComponent<WheelControl>().radius - 0.04f;
            if (d <= r)
            {                
                //calculat every discrete even angle, include them if they are on the inside of the wheel
                for (float angle = fromAngle; angle < toAngle; angle += 4)
                {
                    // Spikes are placed every 4° at r - 0.096 from the centre, then shifted half a
                    // cell to the cell-centre convention. A 0°–360° range gives 90 spikes.
                    Vector3 posOffset = Utils.vectorFromAngle(angle, r - 0.096f);
                    posOffset.x -= 0.04f;
                    posOffset.y += 0.04f;

                    Vector3 spikePos = pos + posOffset;

                    //spawn
                    GameObject go = GameObject.Instantiate(TileSpikePF);
                    go.name = "spike";
                    go.GetComponent<Tile>().setUp(spikePos, 0, 1.0f, 1.0f, 0.0f);
                    go.transform.rotation = Quaternion.Euler(0, 0, angle + 90);
                    activeTiles.Add(go);
                    // Spike shadows use Tile.sprites[0] and are static, so they are baked and
                    // destroyed by flattening.
                    createShadow(go, go.GetComponent<Tile>().sprites[0]);
                }                 
            }        
        }
    }
    
    //create the level end door gameobject - the end of the level is triggered by a collider with this gameobject
    private void createExitDoor(Vector3 pos, float angle)
    {
        // Door at 1.5 units and hatch at 1.71 units from the centre, both turned angle - 90. A
        // downward offset (negative y) creates neither.
        float dist = 1.5f;

        Vector2 v = Utils.vectorFromAngle(angle, dist);
        // Returning here skips both the door and its hatch.
        if (v.y < 0)
        {
            return;
        }
        Vector3 pos3 = pos;
        pos3.x += v.x;
        pos3.y += v.y;

        GameObject go = GameObject.Instantiate(ExitPF);
        go.transform.position = pos3;
        go.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        extras.Add(go);


        // The hatch sits further out than the door, at the same radius addHatch uses.
        dist = 1.71f;
        Vector2 v2 = Utils.vectorFromAngle(angle, dist);
        Vector3 pos4 = pos;
        pos4.x += v2.x;
        pos4.y += v2.y;

        GameObject hatch = GameObject.Instantiate(ExitHatchPF);
        hatch.transform.position = pos4;
        hatch.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        extras.Add(hatch);

        // The door keeps a reference to its own hatch's HatchControl.
        go.GetComponent<ExitDoor>().hc = hatch.GetComponent<HatchControl>();
    }

    //several tiles with the repeat attribute are repeated
    private int manageTileRepeat(List<TileData> dataList, int index)
    {
        // Counts the entries after index that continue a horizontal run. Each must have the same
        // name and sprite, an index within 1 of the previous entry, and the same row as the first.
        // Indices 120, 121, 122, 130 return 2.
        TileData td = dataList[index];
        string tn = td.tileName;
        int spriteIndex = td.spriteIndex;
        Vector3 p = getPosition(td.index);
        float lastIndex = td.index;
        int repeatCount = 0;
        for (int i = index + 1; i < dataList.Count; i++)
        {
            TileData tt = dataList[i];
            // The absolute difference also accepts an equal index or one step back; only gaps
            // larger than 1 end the run.
            float dif = Mathf.Abs(tt.index - lastIndex);
            if(tt.tileName != tn)
            {
                return repeatCount;
            }
            if(tt.spriteIndex != spriteIndex)
            {
                return repeatCount;
            }
            if (dif > 1)
            {
                return repeatCount;
            }
            Vector3 p2 = getPosition(tt.index);
            // The row check stops wrap-around. On 40 columns, 159 and 160 differ by 1 but lie in
            // different rows, so the run ends.
            if (p.y != p2.y)
            {
                return repeatCount;
            }
            lastIndex = tt.index;
            repeatCount++;
        }
        return repeatCount;
    }

    public void createDeathParticals(Vector3 pos)
    {
        // Three particles 120° apart at -30°, 90° and 210°, each given a 2.5-unit direction
        // vector.
        float angle = -30;
        createSingleDeathParticle(pos, angle);

        angle = 90;
        createSingleDeathParticle(pos, angle);

        angle = 210;
        createSingleDeathParticle(pos, angle);
    }

    //Used if the player dies
    private void createSingleDeathParticle(Vector3 pos, float rot)
    {
        Vector2 dir = Utils.vectorFromAngle(rot, 2.5f);
        GameObject go = GameObject.Instantiate(TriangleDeathParticalPF);
        go.GetComponent<DeathTriangle>().setUp(pos, dir, rot);
    }

    //Some tiles can be destroyed by a bomb box cast - these need seperate graphical ressponses
    public void createParticles(string crumbleType, Vector3 p, float rot, Transform parentTransform)
    {
        GameObject crumbleGo;
        // The letters match TileCrumble's sprite sets a, b and c; anything else uses the normal
        // particles.
        if (crumbleType == "a")
        {
            crumbleGo = GameObject.Instantiate(crumbleParticlesAPF);
        }
        else if (crumbleType == "b")
        {
            crumbleGo = GameObject.Instantiate(crumbleParticlesBPF);
        }
        else if (crumbleType == "c")
        {
            crumbleGo = GameObject.Instantiate(crumbleParticlesCPF);
        }
        else
        {
            crumbleGo = GameObject.Instantiate(crumbleParticlesPF);
        }

        crumbleGo.transform.position = p;
        crumbleGo.transform.rotation = Quaternion.Euler(0,0,rot);
        // Parenting to the caller's transform lets the particles follow it, for example a turning
        // wheel.
        crumbleGo.transform.parent = parentTransform;
    }

    //when the player hits the floor after jumping or falling a large distance
    public void createLandDustPuff(Vector3 pos, float rot, bool isSmall)
    {
        GameObject puffGo;
        if (isSmall)
        {
            puffGo = GameObject.Instantiate(LandPuffSmallPF);
        }
        else
        {
            puffGo = GameObject.Instantiate(LandPuffBigPF);
        }
        puffGo.transform.position = pos;
        puffGo.transform.rotation = Quaternion.Euler(0, 0, rot);

        // Puffs are recorded in anims so cleanUp removes any still alive.
        anims.Add(puffGo);
    }

    //letterbox bar animation which is attached to the camera
    //implies cutscene(bird carrying bomb, for example)
    public void addLetterBoxAnimOut()
    {
        // Keeps the generator's z and takes the camera's x and y. It is then parented to the
        // camera so the bars follow the view.
        GameObject lb = GameObject.Instantiate(LetterBoxAnimOutPF);
        Vector3 p = transform.position;
        p.x = Camera.main.transform.position.x;
        p.y = Camera.main.transform.position.y;
        lb.transform.position = p;
        lb.transform.parent = Camera.main.transform;
    }

    //removing letterbox bars
    public void addLetterBoxAnimIn()
    {
        GameObject lb = GameObject.Instantiate(LetterBoxAnimInPF);
        Vector3 p = transform.position;
        p.x = Camera.main.transform.position.x;
        p.y = Camera.main.transform.position.y;
        lb.transform.position = p;
        lb.transform.parent = Camera.main.transform;
    }

    public void createScreenFlash()
    {
        GameObject flash = GameObject.Instantiate(ScreenFlashPF);
        Vector3 pos = Camera.main.transform.position;
        flash.transform.position = pos;
    }

    //Used when player hits surface water
    public void createWaterSplash(Vector3 pos)
    {
        // No splash while WaterControl.lowering is set.
        if (WaterControl.lowering)
        {
            return;
        }
        GameObject go = GameObject.Instantiate(WaterSplashPF);
        go.transform.position = pos;

        GameObject rippleGo = GameObject.Instantiate(WaterSplashRipplePF);
        pos.y -= 0.02f;
        rippleGo.transform.position = pos;

        addWaterBubbles(pos, 5);
    }

    //Used when player hits surface water or other parts of the scene chose to(pop animation linked to culmunative of each bubble)
    public void addWaterBubbles(Vector3 pos, int numBubbles = 5)
    {
        for (int i = 0; i < numBubbles; i++)
        {
            // Each bubble gets an offset inside an ellipse of radii 0.4 and 0.64. Forcing y
            // non-positive keeps every offset at or below the spawn point, and the size is a
            // random choice between small and big.
            Vector2 p = Utils.randomPointWithinEllipse(new Vector2(0.0f, 0.0f), 0.04f * 10, 0.04f * 16);
            p.y = Mathf.Abs(p.y) * -1;
            GameObject go;
            if (Utils.randomPosOrNeg() > 0)
            {
                go = GameObject.Instantiate(BubbleSmallPF);
            }
            else
            {
                go = GameObject.Instantiate(BubbleBigPF);
            }
            go.GetComponent<BubbleControl>().setUp(pos, p);
        }
    }

    //player strikes bubble with their head. Destroyed and creates a pop animation
    public void createBubblePopAnim(Vector3 p)
    {
        GameObject go = GameObject.Instantiate(BubblePopPF);
        p.y -= 0.01f;
        go.transform.position = p;
    }
    
    //rain is weather based - does not need to interact with the level apart from a couple of items which detect player inside a circrumference to prepare for their birth animation.
    private void addRain()
    {
        Vector3 rainS = new Vector3();

        //rain overspills the view - inwhich the player sees a section - weather is static irrespective of the wheels
        int cols = Mathf.CeilToInt(_gc.numCols / 12);
        // Integer division makes CeilToInt do nothing: 40 by 30 cells give 3 columns and 2 rows of
        // rain tiles, and a grid under 12 cells in either direction gives none.
        int rows = Mathf.CeilToInt(_gc.numRows / 12);

        Vector3 pos = transform.position;
        // Starts at the level's top-left corner, floored. For 40 by 30 that is x = floor(-1.6) =
        // -2 and y = floor(1.2) = 1.
        pos.x = Mathf.Floor(_gc.numCols * -0.5f * 0.08f);
        pos.y = Mathf.Floor(_gc.numRows * 0.5f * 0.08f);
        for (int j = 0; j < cols; j++)
        {
            for (int k = 0; k < rows; k++)
            {
                GameObject r = GameObject.Instantiate(RainPF);

                // The rain tile size is read once, from the first sprite, and used to step every
                // tile.
                if (rainS.x == 0.0f)
                {
                    rainS = r.GetComponent<SpriteRenderer>().sprite.bounds.size;
                }
                Vector3 o = new Vector3(pos.x + (j * rainS.x), pos.y - (k * rainS.y), pos.z);
                r.transform.position = o;

                // Rain tiles go into extras so cleanUp removes them; the parenting pass skips
                // anything tagged Rain.
                extras.Add(r);
            }
        }
    }

    //added upon an impact - too many leads to lag so onedimensional splashes are used
    public void createRainSplash(Vector3 pos)
    {
        GameObject go = GameObject.Instantiate(RainSplashPF);
        go.transform.position = pos;
    }

    //added upon bomb hitting object which is destroyed and bomb has reached end of its life span
    public void addExplosion(Vector3 p)
    {
        GameObject go = GameObject.Instantiate(ExplosionPF);
        go.transform.position = p;

        if (Utils.randomPosOrNeg() > 0)
        {
            SoundManager.PlaySFX(SoundManager.SFXTypes.explosion_1, 1.0f, Utils.varyPitch());
        }
        else
        {
            SoundManager.PlaySFX(SoundManager.SFXTypes.explosion_2, 1.0f, Utils.varyPitch());
        }
    }

    //occasinally birds fly in from either side of the view - no collisions
    public void addFlyingBird()
    {
        GameObject go = GameObject.Instantiate(BirdPF);
        Vector3 pos = new Vector3(0,0,0);
        //randomly determine direction, offside the view
        int dir = Utils.randomPosOrNeg();

        //align with the camera
        pos.y = Camera.main.transform.position.y;
        // Starts 0.6 screen widths to the side given by dir, level with the camera.
        pos.x = Camera.main.transform.position.x + (_gc.screenWidth * 0.6f * dir);

        //if not on water add alitte vertical variation
        if (!_gc.hasWater)
        {
            // Only when the level has no surface water is the bird's height varied by
            // Utils.randomDistribution(-2, 2).
            pos.y += Utils.randomDistribution(-2, 2);
        }

        go.GetComponent<BirdControl>().setUp(pos, dir, true);
    }

    public void addExitAnim(Transform t)
    {
        GameObject go = GameObject.Instantiate(ExitLevelAnimPF);
        go.transform.position = t.position;
        go.transform.rotation = t.rotation;
        // Copies the position, rotation and parent of the given transform, so the animation moves
        // with the same parent.
        go.transform.parent = t.parent;
    }

    public void addLightning()
    {
        // The instance is not recorded in any of the generator's lists.
        GameObject go = GameObject.Instantiate(LightningPF);
    }

    //Remove al listed items
    private void cleanUp()
    {
        //Tile Datas
        int i = 0;
        // Nulls each TileData entry, then replaces every list with a new empty one. The outer list
        // is only replaced.
        if(wheelTileDatas != null)
        {
            for (i = 0; i < wheelTileDatas.Count; i++)
            {
                wheelTileDatas[i] = null;
            }
        }
        if (activeTileDatas != null)
        {
            for (i = 0; i < activeTileDatas.Count; i++)
            {
                activeTileDatas[i] = null;
            }
        }
        if (imgDatas != null)
        {
            for (i = 0; i < imgDatas.Count; i++)
            {
                imgDatas[i] = null;
            }
        }
        if (bgTileDatas != null)
        {
            for (i = 0; i < bgTileDatas.Count; i++)
            {
                bgTileDatas[i] = null;
            }
        }
        if (extrasTileDatas != null)
        {
            for (i = 0; i < extrasTileDatas.Count; i++)
            {
                extrasTileDatas[i] = null;
            }
        }
        if (obsticalTileDatas != null)
        {
            for (i = 0; i < obsticalTileDatas.Count; i++)
            {
                obsticalTileDatas[i] = null;
            }
        }
        if (decorationTileDatas != null)
        {
            for (i = 0; i < decorationTileDatas.Count; i++)
            {
                decorationTileDatas[i] = null;
            }
        }
        if (cloudTileDatas != null)
        {
            for (i = 0; i < cloudTileDatas.Count; i++)
            {
                cloudTileDatas[i] = null;
            }
        }
        if (waterTileDatas != null)
        {
            for (i = 0; i < waterTileDatas.Count; i++)
            {
                waterTileDatas[i] = null;
            }
        }

        // Empty lists rather than null let createLevel's loops without null checks run on a level
        // that lacks those elements.
        outerTileDatas = new List<TileData>();
        wheelTileDatas = new List<TileData>();
        activeTileDatas = new List<TileData>();
        imgDatas = new List<TileData>();
        bgTileDatas = new List<TileData>();
        extrasTileDatas = new List<TileData>();
        obsticalTileDatas = new List<TileData>();
        decorationTileDatas = new List<TileData>();
        cloudTileDatas = new List<TileData>();
        waterTileDatas = new List<TileData>();

        //Game Objects
        i = 0;
        // Destroy takes effect at the end of the current frame. Until then the old objects still
        // exist in the scene even though these lists no longer hold them.
        for (i = 0; i < bgImgs.Count; i++)
        {
            Destroy(bgImgs[i]);
        }
        for (i = 0; i < outerCircles.Count; i++)
        {
            Destroy(outerCircles[i]);
        }
        for (i = 0; i < wheels.Count; i++)
        {
            Destroy(wheels[i]);
        }
        for (i = 0; i < bgTiles.Count; i++)
        {
            Destroy(bgTiles[i]);
        }
        for (i = 0; i < activeTiles.Count; i++)
        {
            Destroy(activeTiles[i]);
        }
        for (i = 0; i < extras.Count; i++)
        {
            Destroy(extras[i]);
        }
        for (i = 0; i < obsticals.Count; i++)
        {
            Destroy(obsticals[i]);
        }
        for (i = 0; i < decorations.Count; i++)
        {
            Destroy(decorations[i]);
        }
        for (i = 0; i < clouds.Count; i++)
        {
            Destroy(clouds[i]);
        }
        for (i = 0; i < water.Count; i++)
        {
            Destroy(water[i]);
        }
        for (i = 0; i < shadows.Count; i++)
        {
            Destroy(shadows[i]);
        }
        if(anims != null)
        {
            for (i = 0; i < anims.Count; i++)
            {
                Destroy(anims[i]);
            }
        }

        //reset lists
        bgImgs = new List<GameObject>();
        // New lists also drop the destroyed references left by flattening.
        outerCircles = new List<GameObject>();
        wheels = new List<GameObject>();
        bgTiles = new List<GameObject>();
        activeTiles = new List<GameObject>();
        extras = new List<GameObject>();
        obsticals = new List<GameObject>();
        decorations = new List<GameObject>();
        clouds = new List<GameObject>();
        water = new List<GameObject>();
        shadows = new List<GameObject>();
        anims = new List<GameObject>();
    }
}
