// The console host: does the Unity engine's part for the scripts in src/. It lays out scene 0, the
// menu, and scene 1, the room, in code as the editor would, runs frames, and turns the commands
// typed on standard input into the player's mouse (README.md lists them).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Main reads a line, Command turns it into zero or more calls of Frame, and Frame runs the scene's
/// behaviours. Load is hooked to SceneManager.sceneLoaded, so every LoadScene rebuilds that scene
/// here, whether it comes from Main or from a script during a frame.
/// </summary>
static class Program
{
    /// <summary>
    /// Set by Application.quitting and tested only before the next line is read, so the command
    /// that raised it still finishes its frame.
    /// </summary>
    static bool quit;
    /// <summary>
    /// Behaviours that have had Start; Frame sends FixedUpdate and Update only to these. Load
    /// empties it because every object of a new scene is new.
    /// </summary>
    static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// One texture of each kind, shared by every route point that Route makes.
    /// </summary>
    static readonly Texture empty = new Texture(), blue = new Texture(), yellow = new Texture();
    static readonly Material waxLine = new Material();

    /// <summary>
    /// Subscribes before loading scene 0, then runs one command per input line until quit is set or
    /// input ends.
    /// </summary>
    static void Main()
    {
        // Each frame adds 0.05 s to Time.time, so wait 1 runs about twenty frames.
        Time.deltaTime = 0.05f;
        Application.quitting += () => quit = true;
        // Must come before the first LoadScene: LoadScene raises sceneLoaded at once, and a
        // handler added later would never lay out scene 0.
        SceneManager.sceneLoaded += Load;
        SceneManager.LoadScene(0);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                // Runs of spaces collapse. A blank line gives an empty array, which Command
                // reports as an unknown command with nothing after the colon.
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // A missing or bad number is printed here and the next line is read. For example,
                // turn with no values throws IndexOutOfRangeException, and a word float.Parse
                // can't read throws FormatException.
                Console.WriteLine("error: " + e.Message);
            }
            finally
            {
                // The button flags hold for one command only, even one that failed, so a click or
                // a turn never carries into the next command's frames. down[1] is not set anywhere
                // here.
                Input.down[0] = Input.held[0] = Input.held[1] = false;
            }
        }
    }

    /// <summary>
    /// The first word picks the action. The rest, rejoined with single spaces, is looked up as a
    /// name on every command, though only click and show use it; turn and wait read their numbers
    /// from w.
    /// </summary>
    static void Command(string[] w)
    {
        string verb = w.Length > 0 ? w[0] : "";
        string name = string.Join(" ", w.Skip(1));
        // Inactive objects count, so show reports hidden parts such as EndingText. On a repeated
        // name the first one made wins: show cameraPos gives PuzzleSpot's, not ExitSpot's.
        GameObject target = Object.FindObjectsOfType<GameObject>(true).FirstOrDefault(g => g.name == name);
        // Active objects only; scene 1 has no menu, so play and quit are refused there.
        MainMenu menu = Object.FindObjectsOfType<MainMenu>().FirstOrDefault();
        if ((verb == "click" || verb == "show") && target == null)
            Console.WriteLine($"nothing is named '{name}'");
        else if ((verb == "play" || verb == "quit") && menu == null)
            Console.WriteLine("the menu isn't here");
        else switch (verb)
        {
            case "play":
                // The call runs between the FixedUpdate and Update passes. If it loads a scene,
                // Load has already cleared started, so the new scene's behaviours get no Update
                // this frame and get Start on the next.
                Frame(menu.Play);
                break;
            case "quit":
                Frame(menu.Quit);
                break;
            case "back":
                // Only an active BackButton counts, so back does nothing while the button is
                // hidden.
                GameObject back = Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == "BackButton");
                if (back != null)
                    Frame(Object.FindObjectsOfType<CameraController>()[0].GoBack);
                break;
            case "click":
                Camera camera = Camera.main;
                // Example: PuzzleSpot at (0, 0.2, 2.5), seen from the start at (0, 1.5, 0) facing
                // +z, lands near (400, 30). It is 1.3 below over 2.5 ahead, a slope of 0.52, which
                // over tan 30° is 0.90 of the half height below the centre.
                Input.mousePosition = camera.WorldToScreenPoint(target.transform.position);
                // Down and held for this one frame; Main clears both afterwards.
                Input.down[0] = Input.held[0] = true;
                // The ray may meet a nearer collider than the named object's, and that object then
                // gets the message. A named object without a collider, such as a UI part, gets
                // nothing.
                Frame(() =>
                {
                    // OnMouseDown goes to the first collider under the mouse.
                    if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                        hit.collider.gameObject.SendMessage("OnMouseDown");
                });
                break;
            case "turn":
                // The axes keep these values after the command; only held[1] is cleared, in Main.
                Input.mouseX = float.Parse(w[1]);
                Input.mouseY = float.Parse(w[2]);
                Input.held[1] = true;
                Frame();
                break;
            case "wait":
                // Whole frames while time is left: wait 0.12 runs three, at 0.12, 0.07 and 0.02
                // remaining, and zero or less runs none.
                for (float t = float.Parse(w[1]); t > 0; t -= Time.deltaTime)
                    Frame();
                break;
            case "show":
                Transform tr = target.transform;
                // World position, and rotation as the stub's Euler angles, each between 0 and 360.
                string s = $"{target.name}: active {target.activeInHierarchy}, position {tr.position}, rotation {tr.rotation.eulerAngles}";
                Text text = target.GetComponent<Text>();
                Image image = target.GetComponent<Image>();
                // An image also reports its fill amount; TimerFill's is the one the Timer changes.
                if (text != null)
                    s += $", alpha {text.color.a:F2}";
                if (image != null)
                    s += $", alpha {image.color.a:F2}, fill {image.fillAmount:F2}";
                Console.WriteLine(s);
                break;
            default:
                // Echoes the line with its words rejoined by single spaces.
                Console.WriteLine("unknown command: " + string.Join(" ", w));
                break;
        }
    }

    // One frame: Start for what hasn't started, FixedUpdate, the input, then Update.
    static void Frame(Action input = null)
    {
        // Start has a pass of its own, so each behaviour live at the frame's start gets Start
        // before its first FixedUpdate. Add returns true only the first time a behaviour is seen.
        foreach (MonoBehaviour b in Live())
            if (started.Add(b))
                b.Send("Start");
        // Each pass calls Live again. A behaviour switched off by an earlier pass or by the input
        // is skipped, and one switched on after the Start pass waits for the next frame's Start.
        foreach (MonoBehaviour b in Live())
            if (started.Contains(b))
                b.Send("FixedUpdate");
        // The command's action comes after physics and before Update, which is where mouse events
        // fall in Unity's frame.
        input?.Invoke();
        foreach (MonoBehaviour b in Live())
            if (started.Contains(b))
                b.Send("Update");
        // Setting Time.time also carries out the delayed Destroy calls now due, so such objects go
        // between frames.
        Time.time += Time.deltaTime;
    }

    /// <summary>
    /// Behaviours on inactive objects get nothing, not even Start, so the hidden EndingText starts
    /// on the first frame after it is shown.
    /// </summary>
    static IEnumerable<MonoBehaviour> Live() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled);

    /// <summary>
    /// LoadScene has already destroyed the old scene. Both scenes get the Main Camera at (0, 1.5,
    /// 0), tagged so that Camera.main, which click uses, finds it.
    /// </summary>
    static void Load(int index)
    {
        Console.WriteLine($"scene {index} loaded");
        // Emptying the set also drops the old scene's dead behaviours.
        started.Clear();
        GameObject cam = Make("Main Camera", 0, 1.5f, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        if (index == 0)
            new GameObject("Menu").AddComponent<MainMenu>();
        else
            Room(cam);
    }

    /// <summary>
    /// Lays out scene 1. The fields set here are the only links between the scripts, and the names
    /// given are the ones that click and show look up.
    /// </summary>
    static void Room(GameObject cam)
    {
        // The camera carries the screen's texts and images.
        CameraController view = cam.AddComponent<CameraController>();
        view.movementSpeed = view.rotationSpeed = 2;
        // The same point as the camera's own start.
        view.startPosition = Make("StartPosition", 0, 1.5f, 0).transform;
        view.backButton = Ui("BackButton", cam);
        // Marker hands back the cameraPos. PuzzleSpot's is not kept, while ExitSpot's becomes
        // finalPos.
        Marker("PuzzleSpot", 0, 0.2f, 2.5f, 0, 1.5f, 2);
        view.finalPos = Marker("ExitSpot", -1.2f, 0.5f, 3, -1.2f, 1.5f, 5);

        GameObject intro = Ui("StartingText", cam);
        StartingText startingText = intro.AddComponent<StartingText>();
        startingText.speed = 1;
        // Black is a child of StartingText, as the intro texts are, so it is hidden along with it.
        startingText.blackImage = Ui("Black", intro).AddComponent<Image>();
        startingText.texts = Texts(intro, "Intro1", "Intro2");
        GameObject ending = Ui("EndingText", cam);
        // Hidden from the start; as a child of the camera it still moves with it.
        ending.SetActive(false);
        EndingText endingText = ending.AddComponent<EndingText>();
        endingText.speed = 1;
        endingText.texts = Texts(ending, "Escaped", "EP", "Thanks", "TP");
        view.endingText = ending;
        GameObject gameOver = Ui("GameOverText", cam);
        gameOver.SetActive(false);
        gameOver.AddComponent<GameOverText>().gameOverSound = Clip("gameOver");
        Timer timer = Ui("Timer", cam).AddComponent<Timer>();
        // In the timer test timeLeft falls by deltaTime per Update, so with 0.05 s frames, 300
        // lasts 6000 frames.
        timer.timeLeft = 300;
        timer.imageToFill = Ui("TimerFill", cam).AddComponent<Image>();
        timer.gameOverText = gameOver;
        timer.cameraController = view;
        TextsDisplayer displayer = Ui("TextsDisplayer", cam).AddComponent<TextsDisplayer>();
        displayer.startText = intro;
        displayer.endText = ending;
        displayer.gameOverText = gameOver;

        // Candelabra: Candle1 also flips Candle2, and so does Candle3.
        GameObject candelabra = Make("Candelabra", -1, 2, 4);
        CandelabraPuzzle candelabraPuzzle = candelabra.AddComponent<CandelabraPuzzle>();
        candelabraPuzzle.doneSound = Clip("candelabraDone");
        var candles = new CandelbraCandle[3];
        for (int i = 0; i < 3; i++)
        {
            // Candles sit at x -1.2, -1.0 and -0.8, each a sphere of radius 0.05 under the
            // candelabra.
            candles[i] = Make("Candle" + (i + 1), -1.2f + 0.2f * i, 2, 4, candelabra, 0.05f).AddComponent<CandelbraCandle>();
            // Each flame is its candle's only child; the candelabra test expects a candle's first
            // child to be its flame.
            Make("Flame" + (i + 1), -1.2f + 0.2f * i, 2.15f, 4, candles[i].gameObject);
            candles[i].puzzle = candelabraPuzzle;
            candles[i].lightSound = Clip("candleLight");
        }
        // Candle1 and Candle3 share one array. From all out: Candle1 lights 1 and 2, Candle3
        // lights 3 and puts 2 out, and Candle2 then lights 2, leaving all three lit.
        candles[0].toggleCandles = candles[2].toggleCandles = new[] { candles[1] };
        // An empty array, not null, for the candle that flips no other.
        candles[1].toggleCandles = new CandelbraCandle[0];

        // Candle wax: a source at x 0.3 looks along x through two straight pieces to the end at 1.
        GameObject wax = Make("Wax", 0.5f, 2, 4);
        CandlePuzzle candlePuzzle = wax.AddComponent<CandlePuzzle>();
        candlePuzzle.doneSound = Clip("waxDone");
        // Disabled until the wax puzzle finishes; the wax tests expect it enabled then.
        wax.AddComponent<LineRenderer>().enabled = false;
        GameObject switcher = Make("WaxSwitch", 0.3f, 2.25f, 4, wax, 0.05f);
        switcher.AddComponent<CandlePuzzleStartposSwitcher>().candlePuzzle = candlePuzzle;
        // Both sources share one spot. A -90 degree turn about z points up (0, 1, 0) along +x,
        // toward the pieces.
        CandlePuzzleRoutePos blueSource = Route("BlueSource", 0.3f, -90, switcher), yellowSource = Route("YellowSource", 0.3f, -90, switcher);
        blueSource.isSource = yellowSource.isSource = true;
        blueSource.activated = CandlePuzzleRoutePos.WaxColor.Blue;
        yellowSource.activated = CandlePuzzleRoutePos.WaxColor.Yellow;
        // Only the blue source flows at first; the switcher flips which source is shown.
        yellowSource.gameObject.SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            GameObject piece = Make("WaxPiece" + (i + 1), 0.5f + 0.3f * i, 2, 4, wax, 0.04f);
            piece.AddComponent<CandlePuzzlePiece>().turnSound = Clip("pieceTurn");
            // Points run 0.1 apart along x from 0.3 to 1.0, each a sphere of radius 0.05. WaxIn's
            // +90 turn points its up along -x, toward the source; WaxOut's points toward the end.
            CandlePuzzleRoutePos a = Route("WaxIn" + (i + 1), 0.4f + 0.3f * i, 90, piece), b = Route("WaxOut" + (i + 1), 0.6f + 0.3f * i, -90, piece);
            a.endPoint = b;
            b.endPoint = a;
        }
        // The single end has a turn of 0, so its up stays (0, 1, 0).
        candlePuzzle.endPosList = new[] { Route("WaxEnd", 1, 0, wax) };

        // Cards: Card1 on Slot1 and Card2 on Slot2; Card2 is hidden behind the fake card.
        GameObject cards = Make("Cards", 1, 1, 4);
        CardPuzzle cardPuzzle = cards.AddComponent<CardPuzzle>();
        cardPuzzle.cardSound = Clip("cardPlace");
        cardPuzzle.doneSound = Clip("cardsDone");
        var cardList = new Card[2];
        for (int i = 0; i < 2; i++)
        {
            // Slots sit at x 0.9 and 1.1, 0.4 above the cards at their homes.
            CardSlot slot = Make("Slot" + (i + 1), 0.9f + 0.2f * i, 1.1f, 4, cards, 0.04f).AddComponent<CardSlot>();
            slot.cardPuzzle = cardPuzzle;
            // needsCard and cardID both run 1, 2, so Card1 belongs on Slot1.
            slot.needsCard = i + 1;
            cardList[i] = Make("Card" + (i + 1), 0.9f + 0.2f * i, 0.7f, 4, null, 0.04f).AddComponent<Card>();
            cardList[i].cardID = i + 1;
            cardList[i].cardPuzzle = cardPuzzle;
            // Each home is an empty object on its card's starting point; in the card test a card
            // taken off its slot goes back there.
            cardList[i].homePos = Make("Card" + (i + 1) + "Home", 0.9f + 0.2f * i, 0.7f, 4).transform;
            // Off until the card is picked, as the card test checks.
            cardList[i].gameObject.AddComponent<Halo>().enabled = false;
        }

        // Nails and tags: Tag1 on Nail1 and Tag2 on Nail2; Tag2 is lost until the wax is done.
        GameObject nails = Make("Nails", -0.5f, 1, 4);
        NailPuzzle nailPuzzle = nails.AddComponent<NailPuzzle>();
        nailPuzzle.doneSound = Clip("nailsDone");
        nailPuzzle.attachSound = Clip("tagAttach");
        // A single spot; in the tag test, a click moves the lost tag there.
        nailPuzzle.tagPos = new[] { Make("TagPos1", -0.4f, 0.6f, 4).transform };
        var tags = new Tag[2];
        for (int i = 0; i < 2; i++)
        {
            Nail nail = Make("Nail" + (i + 1), -0.6f + 0.2f * i, 1, 4, nails, 0.04f).AddComponent<Nail>();
            nail.nailPuzzle = nailPuzzle;
            nail.needsTag = i + 1;
            // Tag1 starts at (-0.6, 0.6, 4), straight below Nail1; Tag2 starts at (0.5, 0.8, 3.5),
            // half a unit nearer the camera.
            tags[i] = Make("Tag" + (i + 1), i == 0 ? -0.6f : 0.5f, i == 0 ? 0.6f : 0.8f, i == 0 ? 4 : 3.5f, null, 0.04f).AddComponent<Tag>();
            tags[i].tagID = i + 1;
            tags[i].nailPuzzle = nailPuzzle;
            tags[i].gameObject.AddComponent<Halo>().enabled = false;
        }
        // Only Tag1 gets a home; Tag2 starts lost.
        tags[0].homePos = Make("Tag1Home", -0.6f, 0.6f, 4).transform;
        tags[1].isLost = true;
        // Hidden until the wax puzzle finishes and TagActivator turns it on.
        tags[1].gameObject.SetActive(false);

        // The painting: two differences; the frame falls to the floor when both are found.
        GameObject frame = Make("Frame", 0.3f, 1, 4.05f);
        frame.AddComponent<UnParentTag>();
        PaintingPuzzle paintingPuzzle = Make("Painting", 0.3f, 1, 4.05f, frame).AddComponent<PaintingPuzzle>();
        paintingPuzzle.ripSound = Clip("rip");
        paintingPuzzle.fallSound = Clip("paintingFall");
        paintingPuzzle.doneSound = Clip("paintingDone");
        // Kept far below the floor; in the painting test a rip appears where a found difference
        // was.
        paintingPuzzle.ripSprite = Make("RipSprite", 0, -5, 0);
        for (int i = 0; i < 2; i++)
            Make("Difference" + (i + 1), 0.2f + 0.2f * i, 0.9f + 0.2f * i, 4, paintingPuzzle.gameObject, 0.04f)
                .AddComponent<PaintingPuzzleDifference>().paintingPuzzle = paintingPuzzle;
        // Frame sends no OnCollisionEnter and the floor has no collider, so in this host nothing
        // ever acts on the tag.
        Make("Floor", 0, 0, 2).tag = "Unparent";

        // What finished puzzles set off.
        PuzzleDoor door = Make("Door", -1.2f, 1, 4).AddComponent<PuzzleDoor>();
        // The door follows the card puzzle.
        door.puzzle = cards;
        door.endPosition = Make("DoorOpen", -1.8f, 1, 4).transform;
        door.moveSound = Clip("doorMove");
        // Finishing the wax shows Tag2.
        PuzzleFinishActivator activator = Make("TagActivator", 0, 0, 4).AddComponent<PuzzleFinishActivator>();
        activator.puzzleToFinish = wax;
        activator.objectToActivate = tags[1].gameObject;
        FakeCard fake = Make("FakeCard", -1, 1.6f, 4, null, 0.04f).AddComponent<FakeCard>();
        fake.puzzle = candelabra;
        // As the finish test checks, FakeCard's Start hides both itself and Card2. Finishing the
        // candelabra shows the fake card, and a click on it shows Card2.
        fake.actualCard = cardList[1].gameObject;
    }

    /// <summary>
    /// Coordinates are world ones even under a parent, because the parent setter keeps the world
    /// position and position is set afterwards. A radius of 0 adds no collider, so no ray can hit
    /// the object.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, GameObject parent = null, float radius = 0)
    {
        var g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, y, z);
        if (radius > 0)
            g.AddComponent<Collider>().radius = radius;
        return g;
    }

    // The screen's parts sit just in front of the camera at its start.
    static GameObject Ui(string name, GameObject parent) => Make(name, 0, 1.5f, 1, parent);

    /// <summary>
    /// One Text on a new UI child per name, in the given order.
    /// </summary>
    static Text[] Texts(GameObject parent, params string[] names) => names.Select(n => Ui(n, parent).AddComponent<Text>()).ToArray();

    /// <summary>
    /// A clip is only a name, printed as "sound: " and the name when played.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// A clickable marker, a sphere of radius 0.2 tagged MoveablePosition, with a cameraPos child
    /// at the view's coordinates; returns the child.
    /// </summary>
    static Transform Marker(string name, float x, float y, float z, float camX, float camY, float camZ)
    {
        GameObject marker = Make(name, x, y, z, null, 0.2f);
        marker.tag = "MoveablePosition";
        return Make("cameraPos", camX, camY, camZ, marker).transform;
    }

    // A wax route point at height 2 whose up is turned by the given degrees about z.
    static CandlePuzzleRoutePos Route(string name, float x, float turn, GameObject parent)
    {
        // Height 2 and depth 4 are fixed, with a sphere of radius 0.05; every point gets the
        // shared material and textures.
        CandlePuzzleRoutePos pos = Make(name, x, 2, 4, parent, 0.05f).AddComponent<CandlePuzzleRoutePos>();
        pos.transform.rotation = Quaternion.Euler(new Vector3(0, 0, turn));
        pos.lineMaterial = waxLine;
        pos.empty = empty;
        pos.filledBlue = blue;
        pos.filledYellow = yellow;
        return pos;
    }
}
