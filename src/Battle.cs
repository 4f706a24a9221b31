/*
 * Builds and runs a path of boxes that one or two characters travel along, keeping it in the
 * static linked list Line. Restart recreates or reuses the characters, clears the list and the
 * pooled boxes, and seeds the path with four NextBox calls. NextBox appends diagonal segments
 * whose direction comes from NextDirection and whose boxes get drop and show times from shared
 * counters. Update advances GameTime, retires boxes whose BoxUpdate reports them done, and pulls
 * drop times earlier once the leading character is far from the start of the list. CheckNextAndFix
 * keeps three segment ends ahead of the leader, and Move, Jump and the pepper and special handlers
 * pass input on to Player.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.AI;
using Assets.Scripts;
using Game.Data;
using UnityEngine;
using Random = UnityEngine.Random;

public class Battle : MonoBehaviour
{
    /// <summary>
    /// Each node's Object is a Box. Index grows by one for each appended box, so the difference
    /// between two Index values counts the boxes between them.
    /// </summary>
    public  static PointerArray<Box> Line = new PointerArray<Box>();
    /// <summary>
    /// Set in Awake, so it holds whichever Battle woke last.
    /// </summary>
    public  static Battle Instance;
    /// <summary>
    /// Below zero the game clock is stopped and Update does nothing. Move restarts it at zero,
    /// Restart also sets it to zero, and a loss sets it back to -1.
    /// </summary>
    public  static float  GameTime;
    public  int           NextBoxCount;
    public  Box           LastBox;
    public  GameObjectPull Pull;

    public Player Player;
    public Transform PlayerRoot;
    public GameObject PlayerCharacter;

    public Player AI;
    public Transform AiRoot;
    public GameObject AiCharacter;

    /// <summary>
    /// Returns the node of whichever character is further along the line by box Index. In single
    /// mode AI is the same object as Player, so Player's node is used.
    /// </summary>
    private PointerItem<Box> current
    {
        get
        {
            if (!IsSingle && AI.current != null && AI.current.Object.Index > Player.current.Object.Index)
            {
                return AI.current;
            }

            return Player.current;
        }
    }

    public float BoxSize;
    public float BoxDeltaX;
    public float BoxDeltaY;
    public Color NormalBoxColor;
    public Color ReverseBoxColor;
    public string[] MoveBox;
    public string NormalBox;
    public string ReverseBox;

    private int _lastMoveBoxIndex;

    public Transform RootTransform;

    private float _nextDropTime;


    /// <summary>
    /// Sorting value passed along with each sprite. It falls by one for every upward step and rises
    /// by one for every downward step. Restart and an empty-list NextBox reset it to zero.
    /// </summary>
    int depth;
    private int _index;
    private int _score;

    /// <summary>
    /// When set, the next Update stops the clock. If a character is dead while GameScreen is
    /// showing, it also records the scores and shows a lose screen.
    /// </summary>
    public static bool _isLose;

    /// <summary>
    /// Color given to every box NextBox creates. SetColorBoxes changes it together with the boxes
    /// already in Line.
    /// </summary>
    private Color baseColorBox = Color.white;

    public bool IsSingle;

    public Color InverColorBoxes;
    public TweenPosition HandLeft;
    public TweenPosition HandRight;
    public TweenScale HandTap;
    public static bool      SaveUser;
    public Transform Eye;
    private float _nextEye;
    public Animation PepperButton;
    /// <summary>
    /// Score at which the next box becomes a pepper box. Restart picks 15 to 49, and each pepper
    /// box moves it 15 to 49 past the current score.
    /// </summary>
    private int _pepperBox;

    public void Awake() {
        Instance = this;
        Data.Load();
    }

    public void Start()
    {
        GameTime = -1;
    }

    public void StartSingleGame()
    {
        IsSingle = true;
        UI.ShowScreen("GameScreen");

        GoogleAnalyticsV4.instance.LogEvent("Game", "Start", "Single", 0);
    }

    public void StartMultiGame()
    {
        IsSingle = false;
        UI.ShowScreen("GameScreen");

        GoogleAnalyticsV4.instance.LogEvent("Game", "Start", "PvP", 0);
    }


    /// <summary>
    /// Loads the prefab named by name from Resources/Characters, adds an instance under root
    /// through NGUITools and returns its Player component.
    /// </summary>
    private Player AttachCharacter(string name, GameObject root) {
        var prefab = Resources.Load(string.Format("Characters/{0}", name), typeof (GameObject)) as GameObject;
        var current = NGUITools.AddChild(root, prefab);
        return current.GetComponent<Player>();
    }

    public void Restart() {
        Restart(true);
    }

    /// <summary>
    /// With newCharacter true, both characters are destroyed and rebuilt. With false, as SavePlayer
    /// uses it, the existing ones are only reactivated and reset. In single mode AI points at
    /// Player, so the AI-only steps are guarded by IsSingle.
    /// </summary>
    public void Restart(bool newCharacter) {
        if (newCharacter) {
            if (Player != null) {
                DestroyImmediate(Player.gameObject);
            }

            if (AI != null) {
                DestroyImmediate(AI.gameObject);
            }

            Player = AttachCharacter(User.Character, PlayerCharacter);
            Player.IsHuman = true;
            Player.RootTransform = PlayerRoot;

            // AI aliases Player, so code that reads AI, such as current and the loss check, still
            // works.
            if (IsSingle) {
                AI = Player;
            }
            else {
                AI = AttachCharacter(Enemy.Character, AiCharacter);
                AI.gameObject.AddComponent<CharacterAI>();
                AI.IsHuman = false;
                AI.RootTransform = AiRoot;
            }
        }

        Player.SetActive(true);
        if (!IsSingle) {
            AI.SetActive(true);
            AI.GetComponent<CharacterAI>().Reset();
        }

        User.InvertInput = false;

        GameTime = 0;
        _isLose = false;
        LastBox = null;
        Line.Clear();
        Pull.HideAll();

        // Hiding the boxes is not enough: each pooled Box also has its per-game state reset, since
        // NextBox reuses them.
        for (int i = 0; i < Pull.Items.Count; i++) {
            Pull.Items[i].GetComponent<Box>().Reset();
        }

        RootTransform.localPosition = Vector3.zero;

        // The first boxes start dropping three seconds into the game, because NextBox stamps them
        // with _nextDropTime.
        _nextDropTime = 3;
        _nextShowDelay = 0;
        depth = 0;
        _index = 0;
        baseColorBox = Color.white;

        _pepperBox = Random.Range(15, 50);

        Player.Score = 0;

        // The first call, on an empty Line, places one box at the origin. The second adds a
        // top-right segment whose boxes are ready at once. The two later calls add turning
        // segments that appear with show delays.
        NextBox(true);
        NextBox(true);
        NextBox(false);
        NextBox(false);

        // The saved score is restored only after the opening segments are built. The puddle,
        // pepper and tutorial checks in NextBox therefore see a score of zero for those segments.
        if (SaveUser) {
            Player.Score = User.Score;
            Game.Achivements.Achivement.UseSave = true;
        }

        SaveUser = false;

        Player.ResetCharacter();
        Player.SetDirection(LineDirection.TopRight);

        if (!IsSingle) {
            AI.Score = 0;
            AI.ResetCharacter();
            AI.SetDirection(LineDirection.TopRight);
        }

    }

    /// <summary>
    /// Uses the first CSV row whose Name equals the object name with "(Clone)" removed; with no
    /// match the character is left unchanged. Times are divided by 1000 and speeds by 100. For
    /// example, a PepperCooldown of 2500 becomes 2.5 and a MoveSpeed of 150 becomes 1.5.
    /// </summary>
    public void ApplyData(Player character) {
        CsvData data = null;
        var name = character.gameObject.name.Replace("(Clone)", string.Empty);
        for (int i = 0; i < CsvLoader.CsvData.Count; i++) {
            if (CsvLoader.CsvData[i].Name == name) {
                data = CsvLoader.CsvData[i];
                break;
            }
        }

        if (data == null) {
            return;
        }

        character.ConfigPepperCooldown = data.PepperCooldown / 1000f;
        character.ConfigPepperSpeed = data.PepperSpeed / 100f;
        character.ConfigPepperTime = data.PepperTime / 1000f;


        character.Special.Cooldown = data.SpecCooldown / 1000f;
        character.Special.Count = data.SpecDistance;

        character.MoveSpeed = data.MoveSpeed / 100f;
    }

    /// <summary>
    /// Sets the segment length bounds from a numeric string; anything else leaves them unchanged.
    /// Random.Range excludes its upper int bound, so NextBox draws lengths from LineMin to LineMax
    /// - 1. "8" gives lengths 4 to 7. "3" gives LineMax 5 and LineMin 2, because 3 / 2 is 1 and is
    /// raised to 2.
    /// </summary>
    public void OnChange(string value)
    {
        Debug.Log(value);
        int speed = 0;
        if (Int32.TryParse(value, out speed)) {
            LineMax = Mathf.Max(5, speed);
            LineMin = Mathf.Max(2, speed / 2);
        }
    }

    /// <summary>
    /// Continues with the same characters. Restart(false) restores User.Score only when the static
    /// SaveUser flag is set.
    /// </summary>
    public void SavePlayer() {
        Restart(false);
    }

    public void SetColorBoxes(Color color)
    {
        baseColorBox = color;
        for (var node = Line.Start; node != null; node = node.Next) {
            node.Object.SetColor(color);
        }
    }

    public void Update()
    {
        if (GameTime < 0)
        {
            return;
        }

        // GameTime is set to -1 first, so this block runs only once per loss.
        if (_isLose) {

            GameTime = -1;
            // Scores are copied to User and Enemy for the lose screens. In single mode both
            // receive Player's score, since AI is Player.
            if ((Player.IsDead || AI.IsDead) && UI.CurrentScreen.Name == "GameScreen") {
                User.Score = Player.Score;
                Enemy.Score = AI.Score;

                if (IsSingle)
                {
                    UI.ShowScreen("LoseScreen");
                }
                else
                {
                    UI.ShowScreen("MultiLoseScreen");
                }

                Engine.ShowInterstitial();
            }

            return;
        }

        if (GameTime >= 0)
            GameTime += Time.deltaTime;

        if (Player != null && _score != Player.Score) {
            _score = Player.Score;
        }


        // Advances every box. A box whose BoxUpdate returns true is deactivated and unlinked, and
        // Next is read before removal so the walk can continue.
        var el = Line.Start;
        while (el != null)
        {
            if (el.Object.BoxUpdate())
            {
                var removed = el;
                el = el.Next;
                removed.Object.SetActive(false);
                Line.Remove(removed);
            }
            else
            {
                el = el.Next;
            }
        }

        // Both ends must exist, because current and Line.Start are dereferenced below.
        if (Line.Start == null || Line.End == null)
        {
            return;
        }
        // dif counts the boxes between the head of the list and the leader. Within 30, nothing is
        // rescheduled.
        var dif = current.Object.Index - Line.Start.Object.Index;

        if (dif <= 30)
        {
            return;
        }


        // Pulls drop times forward for the dif oldest boxes; Min keeps any earlier time, so no box
        // is delayed. The first two boxes get GameTime, then each gets 0.3 more, up to GameTime +
        // 3 for the twelfth, and later boxes add _nextDropDelay each. Example at GameTime 20: 20,
        // 20, 20.3, 20.6 … 23. _nextDropTime is left at the last value reached, and later NextBox
        // calls continue from it.
        el = Line.Start;
        var index = 0;

        _nextDropTime = GameTime;

        while (el != null) {
            el.Object.DropTime = Mathf.Min(el.Object.DropTime, _nextDropTime);
            el = el.Next;
            if (index <= 10) {
                _nextDropTime = GameTime + Mathf.Lerp(0, 3, index / 10f);
            }
            else {
                _nextDropTime += _nextDropDelay;
            }
            index ++;
            if (index >= dif)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Spends one stored pepper only when ActivatePepper reports success; with none left it does
    /// nothing.
    /// </summary>
    public void OnMoveSpeed() {
        if (User.Pepper <= 0) {
            return;
        }

        if (Player.ActivatePepper())
        {
            User.Pepper--;
            User.Save();
        }
    }

    public void OnSpecial()
    {
        Player.ActivateSpecial();
    }

    /// <summary>
    /// First counts the consecutive boxes after the leader whose ShowTime is at or below zero,
    /// stopping at 11; a count below 10 triggers MoveBoxTimning. Then it counts boxes ahead with
    /// IsMove false, which NextBox sets on the final box it appends, so this counts segment ends.
    /// It appends segments until three such ends lie ahead.
    /// </summary>
    public void CheckNextAndFix()
    {
        var c = 0;

        var el = current.Next;

        for (; el != null; el = el.Next)
        {
            if (el.Object.ShowTime > 0 || c > 10)
            {
                break;
            }
            c++;
        }

        if (c < 10)
        {
            MoveBoxTimning();
        }

        el = current.Next;

        c = 0;

        for (; el != null; el = el.Next)
        {
            if (!el.Object.IsMove)
            {
                c++;
                if (c >= 3)
                {
                    break;
                }
            }
        }

        for (; c < 3; c++)
        {
            NextBox(false);
        }
    }


    /// <summary>
    /// Walks back from the leader, setting boxes ready until one has a negative ShowTime or
    /// DropTime. Then it walks forward: the 11 boxes after the leader are made ready if ShowTime is
    /// negative, or shown at 0 otherwise. Later boxes are shown at _nextShowDelay, which starts at
    /// GameTime and grows by 0.2 per box. The forward walk stops before the last box in Line.
    /// </summary>
    public void MoveBoxTimning()
    {
        _nextShowDelay = GameTime;
        var el = current;
        var first = true;


        el.Object.SetReadyState();

        while (el.Last != null)
        {
            el = el.Last;
            if (el.Object.ShowTime < 0 || el.Object.DropTime < 0)
            {
                break;
            }

            el.Object.SetReadyState();
        }


        el = current.Next;
        var deltaIndex = 0;
        while (el.Next != null)
        {
            if (first)
            {
                if (el.Object.ShowTime < 0)
                {
                    el.Object.SetReadyState();
                }
                else
                {
                    el.Object.Show(0);
                }
            }
            else
            {
                el.Object.Show(_nextShowDelay);
            }

            if (!first)
            {
                _nextShowDelay += 0.2f;
            }


            if (deltaIndex == 10)
            {
                first = false;
            }
            el = el.Next;
            deltaIndex++;

        }
    }

    /// <summary>
    /// The first move starts a stopped clock. Each call also resets Time.timeScale to 1 and hides
    /// the tutorial hands. Eye jumps to the player's root position at most once every five seconds
    /// of Time.time.
    /// </summary>
    public void Move(float x, float y, LineDirection direction)
    {
        if (GameTime < 0)
        {
            GameTime = 0;
        }

        Player.Move(x, y, direction);

		Time.timeScale = 1;

        HandTap.SetActive(false);
        HandLeft.SetActive(false);
        HandRight.SetActive(false);

        if (_nextEye < Time.time)
        {
            _nextEye = Time.time + 5;
            Eye.localPosition = Player.RootTransform.localPosition;
            Debug.Log("Eye position moved!");
        }

    }

    /// <summary>
    /// Restores normal time scale and hides the tap hint, like Move, but does not start the clock.
    /// </summary>
    public void Jump() {
        Player.Jump();

		Time.timeScale = 1;
		HandTap.SetActive(false);

    }

    /// <summary>
    /// Picks a new CurrentDirection by retrying recursively. It rejects the reverse of the current
    /// direction and a repeat of LastDirection. n is the turn: +1, -1, or 0 when going straight.
    /// _lineAngle sums turns in one rotational sense and restarts at n when the sense flips; a
    /// choice that would push it beyond ±2 is retried. Example: _lineAngle 2 with n = -1 gives -1,
    /// while n = 1 is rejected. Always returns true.
    /// </summary>
    private bool NextDirection() {
        // The int upper bound is excluded, so this casts 0 to 3.
        var direction = (LineDirection)Random.Range(0, 4);

        if (direction == LineDirection.TopRight && CurrentDirection == LineDirection.BottomLeft)
        {
            return NextDirection();
        }

        if (direction == LineDirection.TopLeft && CurrentDirection == LineDirection.BottomRight)
        {
            return NextDirection();
        }

        if (direction == LineDirection.BottomLeft && CurrentDirection == LineDirection.TopRight)
        {
            return NextDirection();
        }

        if (direction == LineDirection.BottomRight && CurrentDirection == LineDirection.TopLeft)
        {
            return NextDirection();
        }

        if (direction == LastDirection)
        {
            return NextDirection();
        }

        var n = 0;

        if (direction == LineDirection.TopRight)
        {
            if (CurrentDirection == LineDirection.BottomRight)
            {
                n = -1;
            }
            else if (CurrentDirection == LineDirection.TopLeft) {
                n = 1;
            }
        }

        if (direction == LineDirection.BottomLeft) {
            if (CurrentDirection == LineDirection.BottomRight) {
                n = 1;
            }
            else if (CurrentDirection == LineDirection.TopLeft) {
                n = -1;
            }
        }

        if (direction == LineDirection.TopLeft) {
            if (CurrentDirection == LineDirection.BottomLeft) {
                n = 1;
            }
            else if (CurrentDirection == LineDirection.TopRight) {
                n = -1;
            }
        }

        if (direction == LineDirection.BottomRight) {
            if (CurrentDirection == LineDirection.BottomLeft) {
                n = -1;
            }
            else if (CurrentDirection == LineDirection.TopRight) {
                n = 1;
            }
        }

        if (Mathf.Abs(_lineAngle + n) > 2)
        {
            return NextDirection();
        }
        if (n != 0 && _lineAngle * n <0)
        {
            _lineAngle = n;
        }
        else
        {
            _lineAngle += n;
        }


        // When the new direction equals the old CurrentDirection, Last and Current become equal
        // and the path runs straight. NextBox then alternates the sprite instead of choosing one.
        LastDirection = CurrentDirection;
        CurrentDirection = direction;

        return true;
    }

    /// <summary>
    /// Segment length bounds used by NextBox, upper bound exclusive; OnChange sets them.
    /// </summary>
    public int LineMax;
    public int LineMin;

    private int _lineAngle;

    private LineDirection CurrentDirection;
    private LineDirection LastDirection;


    private float _nextDropDelay;
    private float _nextShowDelay;

    /// <summary>
    /// Appends one segment to Line. If boxes exist, it gives the current end box the new segment's
    /// sprite, making it the corner, then adds Random.Range(LineMin, LineMax) boxes, each stepping
    /// diagonally by BoxDeltaX and BoxDeltaY. On an empty Line it places one plain box at the
    /// origin. firstLine resets the direction state to TopRight and makes boxes ready at once
    /// rather than shown with a delay.
    /// </summary>
    public void NextBox(bool firstLine) {

        var last = Line.End == null ? null : Line.End.Object;
        if (last != null) {
            var boxPosition = last.transform.localPosition;


            if (firstLine)
            {
                LastDirection = LineDirection.None;
                CurrentDirection = LineDirection.TopRight;
                _lineAngle = 0;
                _lastMoveBoxIndex = 0;
                _nextDropDelay = 0.4f;
                _nextShowDelay = 0;
            }
            else
            {
                NextDirection();
            }

            // While the tutorial is incomplete and the score is under 2, segments are forced to
            // turn.
            if (!User.TutorialComplete)
            {
                if (Player.Score < 2)
                {
                    while (CurrentDirection == LastDirection)
                    {
                        NextDirection();
                    }
                }
            }

            // A straight continuation alternates between sprite 0 and sprite 1 based on the end
            // box's IsReverse; a turn picks any MoveBox sprite. Index 0 gives a normal box, and
            // any other index a reversed one.
            if (CurrentDirection == LastDirection) {
                _lastMoveBoxIndex = Line.End.Object.IsReverse ? 0 : 1;
            }
            else {
                _lastMoveBoxIndex = Random.Range(0, MoveBox.Length);
            }

            // Tutorial overrides: at score 0 only sprite 0 is used, and at score 2 only sprite 1.
            if (!User.TutorialComplete)
            {
                if (Player.Score < 1)
                {
                    _lastMoveBoxIndex = 0;
                }

                if (Player.Score == 2)
                {
                    _lastMoveBoxIndex = 1;
                }
            }


            Line.End.Object.SetSprite(MoveBox[_lastMoveBoxIndex]);


            Line.End.Object.IsReverse = _lastMoveBoxIndex != 0;

            var cnt = Random.Range(LineMin, LineMax);

            // Once the score passes 10, ind is a puddle slot from 1 to 9. ind2 is a slot for an
            // inverting puddle, drawn only past score 30 and only when ind lies past cnt - 2.
            // Slots count only below cnt - 2, so the last two boxes never get a puddle. Example
            // with cnt 5: only slots 1 and 2 can hold one.
            var ind = Player.Score > 10
                ? Random.Range(1, 10)
                : -1;

            var ind2 = Player.Score > 30 && ind > cnt - 2
                ? Random.Range(1, 10)
                : -1;

            for (var i = 0; i < cnt; i++)
            {
                Line.AddToEnd(Pull.GetAndActive().GetComponent<Box>());

                // Each box drops _nextDropDelay after the previous one. The delay shrinks by
                // 0.0025 per box, from 0.4 down to 0.17, which it reaches after 92 boxes.
                Line.End.Object.DropTime = _nextDropTime;
                Line.End.Object.Index = _index;
                _index ++;
                _nextDropTime += _nextDropDelay;
                _nextDropDelay = Mathf.Max(0.17f, _nextDropDelay - 0.0025f);
                // Boxes of later segments are shown 0.15 apart.
                if (!firstLine)
                {
                    _nextShowDelay += 0.15f;
                }
                switch (CurrentDirection)
                {
                    case LineDirection.TopRight:
                    {
                        boxPosition.x += BoxDeltaX;
                        boxPosition.y += BoxDeltaY;
                        depth --;
                        break;
                    }
                    case LineDirection.TopLeft:
                    {
                        boxPosition.x -= BoxDeltaX;
                        boxPosition.y += BoxDeltaY;
                        depth --;
                        break;
                    }
                    case LineDirection.BottomRight:
                    {
                        boxPosition.x += BoxDeltaX;
                        boxPosition.y -= BoxDeltaY;
                        depth ++;
                        break;
                    }
                    case LineDirection.BottomLeft:
                    {
                        boxPosition.x -= BoxDeltaX;
                        boxPosition.y -= BoxDeltaY;
                        depth++;
                        break;
                    }
                }

                


                
                Line.End.Object.IsPuddle = i == ind && i < cnt - 2;
                Line.End.Object.IsPuddleInvert = i == ind2 && i < cnt -2 && !Line.End.Object.IsPuddle;

                // Only the first box to reach the threshold becomes pepper, because the threshold
                // then moves at least 15 above the unchanged score. The pepper replaces any puddle
                // on that box.
                if (Player.Score >= _pepperBox)
                {
                    _pepperBox = Player.Score + Random.Range(15, 50);

                    Line.End.Object.IsPuddle = false;
                    Line.End.Object.IsPuddleInvert = false;
                    Line.End.Object.IsPepper = true;
                }

                // Interior boxes without a puddle or pepper activate MoneyObj with a chance of 1
                // in 9, since Random.Range(1, 10) gives 1 to 9.
                if (i != 0 && i != cnt - 1 && !Line.End.Object.IsPuddle && !Line.End.Object.IsPuddleInvert && !Line.End.Object.IsPepper)
                {
                    var moneyPos = Random.Range(1, 10);

                    Line.End.Object.MoneyObj.SetActive(moneyPos == 1);
                }

                Line.End.Object.IsMove = true;
                Line.End.Object.IsReverse = _lastMoveBoxIndex != 0;
                Line.End.Object.SetSprite(MoveBox[_lastMoveBoxIndex], depth);

                if (firstLine)
                {
                    Line.End.Object.SetReadyState();
                }
                else
                {
                    Line.End.Object.Show(_nextShowDelay);
                }

                Line.End.Object.transform.localPosition = boxPosition;

                Line.End.Object.SetColor(baseColorBox);
            }
        }
        else {

            depth = 0;

            LastDirection = LineDirection.None;
            CurrentDirection = LineDirection.TopRight;
            _lineAngle = 0;
            _lastMoveBoxIndex = 0;
            _nextDropDelay = 0.4f;
            _nextShowDelay = 0;

            Line.AddToEnd(Pull.GetAndActive().GetComponent<Box>());
            Line.End.Object.Index = _index;
            _index ++;
            Line.End.Object.DropTime = _nextDropTime;
            _nextDropTime += 0.37f;

            Line.End.Object.transform.localPosition = Vector3.zero;


            Line.End.Object.IsReverse = false;

            if (firstLine)
            {
                Line.End.Object.SetReadyState();
            }
            else
            {
                Line.End.Object.Show(_nextShowDelay);
            }

            Line.End.Object.IsPuddle = false;
            Line.End.Object.IsPuddleInvert = false;
            _lastMoveBoxIndex = 0;    
            Line.End.Object.SetSprite(MoveBox[_lastMoveBoxIndex], depth);
            Line.End.Object.SetColor(baseColorBox);
        }

        // Marks the newest box as a segment end. CheckNextAndFix counts these, and the next
        // NextBox call turns it into the corner.
        Line.End.Object.IsMove = false;
    }
}
