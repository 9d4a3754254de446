/*
 * Drives the game scripts through the stub engine by sending Start, Update, FixedUpdate,
 * OnMouseDown and OnCollisionEnter by hand, and asserts on positions, active flags, alphas, fills,
 * loaded scenes and how often onFinished fires. Engine state is static. The constructor therefore
 * clears the scene and any pending Destroys, resets two input flags and the intro flag, and sets
 * frames to 0.5 s, while Time.time keeps rising from test to test. The menu, game-over and ending
 * tests see scene loads and quitting only through OnLoaded and OnQuit, which Dispose unhooks.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static CandlePuzzleRoutePos.WaxColor;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the few objects a job needs, joins them as the game does and drives the scripts
// of src/ by their messages and public calls; a message and a click are half a second of play.
public class GameTests : IDisposable
{
    /// <summary>
    /// Stays -1 until a script loads a scene during the test, since the constructor's LoadScene
    /// runs before OnLoaded is hooked.
    /// </summary>
    int loaded = -1;
    bool quit;

    public GameTests()
    {
        SceneManager.LoadScene(0); // clears what the test before left
        SceneManager.sceneLoaded += OnLoaded;
        Application.quitting += OnQuit;
        // Only these two input flags are reset; held[0], down[1], the mouse position and the axes
        // keep what an earlier test left.
        Input.down[0] = Input.held[1] = false;
        // Half a second per Update: a Timer of 1 s has used all its time after two Updates.
        Time.deltaTime = 0.5f;
        // Static, so it survives from test to test; the intro and ending tests set and read it.
        StartingText.textShowed = false;
    }

    /// <summary>
    /// xUnit disposes each test's instance, and unhooking keeps the static events from calling the
    /// handlers of finished tests.
    /// </summary>
    public void Dispose()
    {
        SceneManager.sceneLoaded -= OnLoaded;
        Application.quitting -= OnQuit;
    }

    void OnLoaded(int index) => loaded = index;

    void OnQuit() => quit = true;

    /// <summary>
    /// Built at the origin; with a parent, the parent setter keeps that world position.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null) where T : Component, new()
    {
        var g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Sends OnMouseDown straight to the object's behaviours, with no camera, mouse or ray
    /// involved.
    /// </summary>
    static void Click(Component c) => c.gameObject.SendMessage("OnMouseDown");

    [Fact]
    public void MenuPlayLoadsTheRoomAndQuitEndsTheGame()
    {
        MainMenu menu = Make<MainMenu>("menu");
        // The load goes through SceneManager, and OnLoaded records it as index 1.
        menu.Play();
        Assert.Equal(1, loaded);
        Assert.False(quit);
        // The scene load destroyed the menu's object, but the C# reference still works, so Quit
        // can be called on it.
        menu.Quit();
        Assert.True(quit);
    }

    // A camera at the origin looking along z, where its start position is too.
    static CameraController Camera()
    {
        CameraController view = Make<CameraController>("camera");
        view.gameObject.tag = "MainCamera";
        // The stub's Camera, which Camera.main finds by the MainCamera tag; ClickAt uses it for
        // the screen point.
        view.gameObject.AddComponent<UnityEngine.Camera>();
        // The start position is at the origin, where the camera already is.
        view.startPosition = new GameObject("start").transform;
        view.endingText = new GameObject("ending");
        // Hidden, so the final-view test can see it shown.
        view.endingText.SetActive(false);
        view.backButton = new GameObject("back");
        view.Send("Start");
        return view;
    }

    // A marker at x on the far wall, with its cameraPos 2 in front of it.
    static GameObject Marker(string name, float x)
    {
        // A collider of the stub's default radius 0.5, which the click ray reaches.
        GameObject marker = Make<Collider>(name).gameObject;
        marker.tag = "MoveablePosition";
        marker.transform.position = new Vector3(x, 0, 5);
        Transform pos = new GameObject("cameraPos").transform;
        // The parent is set first, so the position below is a world one and cameraPos ends at (x,
        // 0, 3).
        pos.parent = marker.transform;
        pos.position = new Vector3(x, 0, 3);
        return marker;
    }

    /// <summary>
    /// Puts the mouse on the target's screen point with the left button down for one Update, so the
    /// controller must cast its own ray. For example, the marker at (-1, 0, 5), seen from the
    /// origin, lands near (296, 300).
    /// </summary>
    static void ClickAt(CameraController view, GameObject target)
    {
        Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position);
        Input.down[0] = true;
        view.Send("Update");
        Input.down[0] = false;
    }

    [Fact]
    public void CameraMovesToAClickedMarkerIgnoresOthersAndComesBack()
    {
        CameraController view = Camera();
        GameObject first = Marker("first", -1), second = Marker("second", 1);
        view.GoBack();
        // After one Update of 0.5 s, the camera stands at (-0.5, 0, 1.5), midway from the origin
        // to first's cameraPos at (-1, 0, 3), and the chosen marker is hidden.
        ClickAt(view, first);
        Assert.False(first.activeSelf);
        Assert.Equal(new Vector3(-0.5f, 0, 1.5f), view.transform.position);
        // Clicked from a chosen spot, the second marker stays shown, meaning the controller
        // ignores it.
        ClickAt(view, second);
        Assert.True(second.activeSelf);
        // Going back shows the first marker again and lets the second be chosen.
        view.GoBack();
        Assert.True(first.activeSelf);
        ClickAt(view, second);
        Assert.False(second.activeSelf);
    }

    [Fact]
    public void TheFinalViewShowsTheEndingHidesBackAndSlowsTheGlide()
    {
        CameraController view = Camera();
        GameObject exit = Marker("exit", 0);
        // The cameraPos at (0, 0, 3) becomes the final view.
        view.finalPos = exit.transform.Find("cameraPos");
        ClickAt(view, exit);
        Assert.True(view.endingText.activeSelf);
        Assert.False(view.backButton.activeSelf);
        // The camera covers 0.15 of the 3 units in one Update, against 1.5 of 3 for an ordinary
        // marker: a tenth of the speed.
        Assert.Equal(0.15f, view.transform.position.z, 3);
    }

    [Fact]
    public void TheRightButtonTurnsTheViewAndPitchStopsShortOfStraightDownOrUp()
    {
        CameraController view = Camera();
        Input.held[1] = true;
        // One Update with Mouse X at 30 gives a yaw of 30 degrees.
        Input.mouseX = 30;
        view.Send("Update");
        Assert.Equal(30, view.transform.rotation.eulerAngles.y, 1);
        Input.mouseX = 0;
        // -95 would tip past straight down; the pitch stops at 89, since looking down reads as a
        // positive x.
        Input.mouseY = -95;
        view.Send("Update");
        Assert.Equal(89, view.transform.rotation.eulerAngles.x, 1);
        // From 89, adding 190 would end 101 degrees above level; 271, that is -89, stops one
        // degree short of straight up.
        Input.mouseY = 190;
        view.Send("Update");
        Assert.Equal(271, view.transform.rotation.eulerAngles.x, 1);
    }

    [Fact]
    public void CandelabraFlipsLinkedCandlesAndFinishesOnceWhenAllAreLit()
    {
        CandelabraPuzzle puzzle = Make<CandelabraPuzzle>("candelabra");
        var candles = new CandelbraCandle[3];
        for (int i = 0; i < 3; i++)
        {
            candles[i] = Make<CandelbraCandle>("candle" + i, puzzle.gameObject);
            // The flame is the candle's only child, which the asserts reach as GetChild(0).
            new GameObject("flame").transform.parent = candles[i].transform;
            candles[i].puzzle = puzzle;
            // Links are empty at Start; only candle 0 gets a link afterwards.
            candles[i].toggleCandles = new CandelbraCandle[0];
            candles[i].Send("Start");
        }
        candles[0].toggleCandles = new[] { candles[1] };
        puzzle.Send("Start");
        int finished = 0;
        puzzle.onFinished += (o, e) => finished++;

        // Candle 0 lights itself and flips candle 1, whose flame comes on.
        Click(candles[0]);
        Assert.True(candles[1].active && candles[1].transform.GetChild(0).gameObject.activeSelf);
        // A second click puts both out.
        Click(candles[0]);
        Assert.False(candles[0].active || candles[1].active);
        // Candles 0 and 1 are lit and 2 is out, so the physics step reports nothing.
        Click(candles[0]);
        puzzle.Send("FixedUpdate");
        Assert.Equal(0, finished);
        // All three are lit, and two physics steps raise onFinished just once.
        Click(candles[2]);
        puzzle.Send("FixedUpdate");
        puzzle.Send("FixedUpdate");
        Assert.Equal(1, finished);
        // Candle 1 stays lit, so a finished candelabra ignores clicks.
        Click(candles[1]);
        Assert.True(candles[1].active);
    }

    // A route point at x whose up is turned by the given degrees about z.
    static CandlePuzzleRoutePos Point(string name, float x, float turn, GameObject parent)
    {
        CandlePuzzleRoutePos pos = Make<CandlePuzzleRoutePos>(name, parent);
        pos.transform.position = new Vector3(x, 0, 0);
        pos.transform.rotation = Quaternion.Euler(new Vector3(0, 0, turn));
        // Radius 0.05, with the points in Wax set 0.1 apart.
        pos.gameObject.AddComponent<Collider>().radius = 0.05f;
        pos.lineMaterial = new Material();
        return pos;
    }

    // A blue source and a hidden yellow one at -0.2 look along x through one straight piece to
    // the end at 0.2; the piece is turned until the wax reaches the end.
    static (CandlePuzzle, CandlePuzzlePiece, CandlePuzzleStartposSwitcher, CandlePuzzleRoutePos) Wax()
    {
        CandlePuzzle puzzle = Make<CandlePuzzle>("wax");
        // Disabled, so the finish test can see it enabled.
        puzzle.gameObject.AddComponent<LineRenderer>().enabled = false;
        CandlePuzzleStartposSwitcher switcher = Make<CandlePuzzleStartposSwitcher>("switch", puzzle.gameObject);
        switcher.candlePuzzle = puzzle;
        // Both sources sit at -0.2, turned -90 about z so that their up points along +x, toward
        // the piece.
        CandlePuzzleRoutePos blue = Point("blue", -0.2f, -90, switcher.gameObject), yellow = Point("yellow", -0.2f, -90, switcher.gameObject);
        blue.isSource = yellow.isSource = true;
        blue.activated = Blue;
        yellow.activated = Yellow;
        // Hidden, so the first flow is blue.
        yellow.gameObject.SetActive(false);
        CandlePuzzlePiece piece = Make<CandlePuzzlePiece>("piece", puzzle.gameObject);
        // Only the in point names the other, whereas the room links both ways. In faces -x, toward
        // the sources, and out faces +x.
        Point("in", -0.1f, 90, piece.gameObject).endPoint = Point("out", 0.1f, -90, piece.gameObject);
        // With a turn of 0, up stays (0, 1, 0).
        CandlePuzzleRoutePos end = Point("end", 0.2f, 0, puzzle.gameObject);
        puzzle.endPosList = new[] { end };
        // GetComponentsInChildren leaves out the hidden yellow source, so it gets no Start here.
        foreach (CandlePuzzleRoutePos pos in puzzle.GetComponentsInChildren<CandlePuzzleRoutePos>())
            pos.Send("Start");
        puzzle.Send("Start");
        // The piece's first orientation isn't assumed; it is turned up to three times until the
        // end shows a colour.
        for (int i = 0; i < 3 && end.activated == None; i++)
            Click(piece);
        return (puzzle, piece, switcher, end);
    }

    [Fact]
    public void WaxThroughALinedUpPieceFinishesThePuzzleAndLocksIt()
    {
        var (puzzle, piece, switcher, end) = Wax();
        int finished = 0;
        // Hooked after Wax has lined the piece up, so only finishes from here on are counted.
        puzzle.onFinished += (o, e) => finished++;
        Assert.Equal(Blue, end.activated);
        // The Update after the flow reaches the end finishes the puzzle once.
        puzzle.Send("Update");
        Assert.Equal(1, finished);
        // Finishing locks the piece and the switcher and turns the line renderer on.
        Assert.True(piece.locked && switcher.locked && puzzle.GetComponent<LineRenderer>().enabled);
        Vector3 up = piece.transform.up;
        // A click on the locked piece leaves its up exactly as it was.
        Click(piece);
        Assert.Equal(up, piece.transform.up);
    }

    [Fact]
    public void AWaxPieceTurnedAwayStopsTheFlow()
    {
        var (puzzle, piece, _, end) = Wax();
        // One more click turns the lined-up piece away, and the end shows no colour.
        Click(piece);
        Assert.Equal(None, end.activated);
        puzzle.Send("Update");
        // Without a flow, Update leaves the piece unlocked.
        Assert.False(piece.locked);
    }

    [Fact]
    public void TheSwitcherFlipsItsSourcesAndFlowsTheRouteAgain()
    {
        var (_, _, switcher, end) = Wax();
        // Child 0 is the blue source, made first; the click hides it, and yellow now reaches the
        // end.
        Click(switcher);
        Assert.False(switcher.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(Yellow, end.activated);
    }

    [Fact]
    public void CardsGoOnFreeSlotsAndHomeAgainAndFinishOnTheirOwnSlots()
    {
        CardPuzzle puzzle = Make<CardPuzzle>("cards");
        var slots = new CardSlot[2];
        var cards = new Card[2];
        for (int i = 0; i < 2; i++)
        {
            slots[i] = Make<CardSlot>("slot" + i, puzzle.gameObject);
            slots[i].cardPuzzle = puzzle;
            slots[i].needsCard = i + 1;
            // The slots sit at x 0 and 1 on the axis.
            slots[i].transform.position = new Vector3(i, 0, 0);
            cards[i] = Make<Card>("card" + i);
            cards[i].cardPuzzle = puzzle;
            cards[i].cardID = i + 1;
            cards[i].homePos = new GameObject("home" + i).transform;
            cards[i].gameObject.AddComponent<Halo>().enabled = false;
        }
        // Only card 0's home is moved off the origin.
        cards[0].homePos.position = new Vector3(0, -1, 0);
        int finished = 0;
        puzzle.onFinished += (o, e) => finished++;

        // With card 0 picked, a click on card 1 changes nothing, so only card 0's halo is on.
        Click(cards[0]);
        Click(cards[1]);
        Assert.True(cards[0].GetComponent<Halo>().enabled);
        Assert.False(cards[1].GetComponent<Halo>().enabled);
        // Slot 1 needs card 2 yet takes card 0 (ID 1), which sits 0.1 above it at (1, 0.1, 0) with
        // its halo off.
        Click(slots[1]);
        Assert.Equal(1, slots[1].hasCard);
        Assert.Equal(new Vector3(1, 0.1f, 0), cards[0].transform.position);
        Assert.False(cards[0].GetComponent<Halo>().enabled);
        // Card 1 is put on a taken slot, so hasCard keeps card 0's ID.
        Click(cards[1]);
        Click(slots[1]);
        Assert.Equal(1, slots[1].hasCard);
        // Clicking the placed card 0 frees the slot and sends the card home to (0, -1, 0).
        Click(cards[0]);
        Assert.Equal(0, slots[1].hasCard);
        Assert.Equal(new Vector3(0, -1, 0), cards[0].transform.position);
        // Card 1 (ID 2) goes onto slot 1, but slot 0 is still empty, so nothing finishes.
        Click(slots[1]);
        puzzle.Send("FixedUpdate");
        Assert.Equal(0, finished);
        // Card 0 on slot 0 completes both pairs, giving one finish.
        Click(cards[0]);
        Click(slots[0]);
        puzzle.Send("FixedUpdate");
        Assert.Equal(1, finished);
    }

    [Fact]
    public void TagsAreFoundHungTakenOffAndFinishOnTheirOwnNails()
    {
        NailPuzzle puzzle = Make<NailPuzzle>("nails");
        // A single tag spot at (5, 0, 0).
        puzzle.tagPos = new[] { new GameObject("tagPos").transform };
        puzzle.tagPos[0].position = new Vector3(5, 0, 0);
        var nails = new Nail[2];
        var tags = new Tag[2];
        for (int i = 0; i < 2; i++)
        {
            nails[i] = Make<Nail>("nail" + i, puzzle.gameObject);
            nails[i].nailPuzzle = puzzle;
            nails[i].needsTag = i + 1;
            tags[i] = Make<Tag>("tag" + i);
            tags[i].nailPuzzle = puzzle;
            tags[i].tagID = i + 1;
            // The halo stays on as added, unlike the cards' halos.
            tags[i].gameObject.AddComponent<Halo>();
        }
        tags[0].homePos = new GameObject("home").transform;
        tags[0].homePos.position = new Vector3(0, -1, 0);
        // Tag 1 (ID 2) starts lost.
        tags[1].isLost = true;
        int finished = 0;
        puzzle.onFinished += (o, e) => finished++;

        // Clicking the lost tag moves it to the tag spot.
        Click(tags[1]);
        Assert.Equal(new Vector3(5, 0, 0), tags[1].transform.position);
        // Tag 0 on nail 0, at the origin, hangs at (0, 0, -0.3), 0.3 toward -z.
        Click(tags[0]);
        Click(nails[0]);
        Assert.Equal(1, nails[0].hasTag);
        Assert.Equal(new Vector3(0, 0, -0.3f), tags[0].transform.position);
        // Clicking the hung tag takes it off: hasTag becomes 0, and the tag goes back home to (0,
        // -1, 0).
        Click(tags[0]);
        Assert.Equal(0, nails[0].hasTag);
        Assert.Equal(new Vector3(0, -1, 0), tags[0].transform.position);
        // Tag 0 is hung again while tag 1 is still off its nail, so nothing finishes.
        Click(tags[0]);
        Click(nails[0]);
        puzzle.Send("FixedUpdate");
        Assert.Equal(0, finished);
        // Tag 1 on nail 1 makes the IDs match on both nails, giving one finish.
        Click(tags[1]);
        Click(nails[1]);
        puzzle.Send("FixedUpdate");
        Assert.Equal(1, finished);
    }

    [Fact]
    public void EachDifferenceFoundRipsAndTheLastDropsTheFrame()
    {
        GameObject frame = new GameObject("frame");
        PaintingPuzzle painting = Make<PaintingPuzzle>("painting", frame);
        painting.ripSprite = new GameObject("rip");
        var differences = new[] { Make<PaintingPuzzleDifference>("one", painting.gameObject), Make<PaintingPuzzleDifference>("two", painting.gameObject) };
        // Only difference one is moved; difference two stays at the origin.
        differences[0].transform.position = new Vector3(1, 2, 3);
        foreach (PaintingPuzzleDifference difference in differences)
            difference.paintingPuzzle = painting;
        painting.Send("Start");
        int finished = 0;
        painting.onFinished += (o, e) => finished++;

        Click(differences[0]);
        // == goes through the stub's Object operator, where a destroyed component counts as null;
        // Assert.Null would see a live reference.
        Assert.True(differences[0] == null);
        // Child 1, after the remaining difference, should stand at (1, 2, 3), where the found
        // difference was.
        Assert.Equal(new Vector3(1, 2, 3), painting.transform.GetChild(1).position);
        // The frame has no Rigidbody until the last difference is found.
        Assert.True(frame.GetComponent<Rigidbody>() == null);
        // The last difference adds a Rigidbody to the parent frame and finishes the puzzle once.
        Click(differences[1]);
        Assert.True(frame.GetComponent<Rigidbody>() != null);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void AFinishedPuzzleOpensTheDoorTurnsItsObjectOnAndShowsTheFakeCard()
    {
        // A card puzzle without slots finishes on its first physics step.
        CardPuzzle puzzle = Make<CardPuzzle>("puzzle");
        PuzzleDoor door = Make<PuzzleDoor>("door");
        door.puzzle = puzzle.gameObject;
        door.endPosition = new GameObject("open").transform;
        // The open position is at z 2.
        door.endPosition.position = new Vector3(0, 0, 2);
        PuzzleFinishActivator activator = Make<PuzzleFinishActivator>("activator");
        activator.puzzleToFinish = puzzle.gameObject;
        activator.objectToActivate = new GameObject("hidden");
        activator.objectToActivate.SetActive(false);
        FakeCard fake = Make<FakeCard>("fake");
        fake.puzzle = puzzle.gameObject;
        fake.actualCard = new GameObject("card");
        door.Send("Start");
        activator.Send("Start");
        fake.Send("Start");

        // Before the finish, Update leaves the door at z 0, and the Start calls have hidden both
        // the fake card and the real one.
        door.Send("Update");
        Assert.Equal(0, door.transform.position.z);
        Assert.False(fake.gameObject.activeSelf || fake.actualCard.activeSelf);
        // Once the slotless puzzle finishes, one Update moves the door halfway, to z 1, and the
        // hidden object and the fake card are shown.
        puzzle.Send("FixedUpdate");
        door.Send("Update");
        Assert.Equal(1, door.transform.position.z, 3);
        Assert.True(activator.objectToActivate.activeSelf && fake.gameObject.activeSelf);
        // Clicking the fake shows the real card and destroys the fake.
        Click(fake);
        Assert.True(fake.actualCard.activeSelf);
        Assert.True(fake == null);
    }

    [Fact]
    public void TheTimerFillsItsImageAndEndsTheGameOnceAtZero()
    {
        Timer timer = Make<Timer>("timer");
        // 1 s, which is two Updates of 0.5 s.
        timer.timeLeft = 1;
        timer.imageToFill = Make<Image>("fill");
        timer.gameOverText = new GameObject("over");
        timer.gameOverText.SetActive(false);
        timer.cameraController = Make<CameraController>("camera");
        int ended = 0;
        timer.timerFinished += () => ended++;
        timer.Send("Start");

        // After one Update the fill is 0.5, the share of time left.
        timer.Send("Update");
        Assert.Equal(0.5f, timer.imageToFill.fillAmount, 3);
        // After two Updates nothing has ended, and the camera controller is still enabled.
        timer.Send("Update");
        Assert.Equal(0, ended);
        Assert.True(timer.cameraController.enabled);
        // Two more Updates end the game exactly once, disable the camera controller and show the
        // game-over text.
        timer.Send("Update");
        timer.Send("Update");
        Assert.Equal(1, ended);
        Assert.False(timer.cameraController.enabled);
        Assert.True(timer.gameOverText.activeSelf);
    }

    [Fact]
    public void AClickOnTheGameOverTextLaysTheRoomOutAgain()
    {
        GameOverText text = Make<GameOverText>("over");
        // Without a click, no scene loads.
        text.Send("Update");
        Assert.Equal(-1, loaded);
        // A click seen in Update reloads scene 1.
        Input.down[0] = true;
        text.Send("Update");
        Assert.Equal(1, loaded);
    }

    static StartingText Intro()
    {
        StartingText intro = Make<StartingText>("intro");
        // Speed 2, with Updates of 0.5 s.
        intro.speed = 2;
        // The black image and both texts are children of the intro.
        intro.blackImage = Make<Image>("black", intro.gameObject);
        intro.texts = new[] { Make<Text>("one", intro.gameObject), Make<Text>("two", intro.gameObject) };
        intro.Send("Start");
        return intro;
    }

    [Fact]
    public void TheIntroFadesInOneTextAtATimeThenOutWithTheBlackAndIsMarkedShown()
    {
        StartingText intro = Intro();
        // One Update shows text one fully while text two is still clear.
        intro.Send("Update");
        Assert.Equal(new[] { 1f, 0f }, intro.texts.Select(t => t.color.a));
        // Three more Updates leave both texts and the black image half faded.
        intro.Send("Update");
        intro.Send("Update");
        intro.Send("Update");
        Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, intro.texts.Select(t => t.color.a).Append(intro.blackImage.color.a));
        Assert.False(StartingText.textShowed);
        // The next Update hides the intro and sets textShowed.
        intro.Send("Update");
        Assert.False(intro.gameObject.activeSelf);
        Assert.True(StartingText.textShowed);
        // A new intro, started while textShowed is set, hides itself at once.
        Assert.False(Intro().gameObject.activeSelf);
    }

    [Fact]
    public void AClickSkipsTheIntroAndMarksItShown()
    {
        StartingText intro = Intro();
        // A click in the first Update skips straight to the end state.
        Input.down[0] = true;
        intro.Send("Update");
        Assert.False(intro.gameObject.activeSelf);
        Assert.True(StartingText.textShowed);
    }

    [Fact]
    public void TheEndingFadesInUpToEPOutThroughItThenOnToTPAndAClickGoesToTheMenu()
    {
        EndingText ending = Make<EndingText>("ending");
        ending.speed = 2;
        // The texts A, EP, B and TP are made as children of the ending.
        ending.texts = new[] { "A", "EP", "B", "TP" }.Select(n => Make<Text>(n, ending.gameObject)).ToArray();
        Text a = ending.texts[0], ep = ending.texts[1], b = ending.texts[2], tp = ending.texts[3];
        ending.Send("Start");
        // Set after Start, so the last assert shows the click clearing it.
        StartingText.textShowed = true;

        // Two Updates in, A shows while EP and B are still hidden.
        ending.Send("Update");
        ending.Send("Update");
        Assert.True(a.gameObject.activeSelf);
        Assert.False(ep.gameObject.activeSelf || b.gameObject.activeSelf);
        // The third Update destroys A and EP; B remains.
        ending.Send("Update");
        Assert.True(a == null && ep == null && b != null);
        // Two more Updates bring B to full alpha and show TP.
        ending.Send("Update");
        ending.Send("Update");
        Assert.Equal(1, b.color.a);
        Assert.True(tp.gameObject.activeSelf);
        // A click then loads the menu, scene 0, and clears textShowed.
        Input.down[0] = true;
        ending.Send("Update");
        Assert.Equal(0, loaded);
        Assert.False(StartingText.textShowed);
    }

    [Fact]
    public void LandingOnAnUnparentFloorRemovesTheRigidbodyTwoSecondsLater()
    {
        UnParentTag frame = Make<UnParentTag>("frame");
        Rigidbody body = frame.gameObject.AddComponent<Rigidbody>();
        // A wall without the Unparent tag starts nothing.
        frame.Send("OnCollisionEnter", new Collision { gameObject = new GameObject("wall") });
        // Three seconds later the Rigidbody is still there.
        Time.time += 3;
        Assert.True(body != null);
        // The floor's tag starts a Destroy delayed by two seconds.
        frame.Send("OnCollisionEnter", new Collision { gameObject = new GameObject("floor") { tag = "Unparent" } });
        // The Time.time setter carries out Destroys as they fall due: at 1.9 s the Rigidbody
        // remains, and at 2.1 s it is gone.
        Time.time += 1.9f;
        Assert.True(body != null);
        Time.time += 0.2f;
        Assert.True(body == null);
    }
}
