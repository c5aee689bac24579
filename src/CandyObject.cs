/// <summary>
/// Base component for a board piece that occupies a rectangle of width by height cells anchored at
/// `Cell`, with the other covered cells at column+i, row+j. ManualStart binds the piece to its
/// first cell, and SetCell or MoveToCell then relink the cells and animate the piece with Drop or
/// Fly. After the move, a 0.1 second delay sets Ready and triggers CheckBurn, which subclasses
/// implement through CheckBurnPrivate. Kill requests go through CandyKill; while hard locks are
/// held, the kill is recorded in needToKill and UnlockThis performs it once the count reaches zero.
/// KillSilent unlinks the piece, and Delete destroys the GameObject once no hard or soft locks
/// remain. Every lock counter is mirrored by a matching call on The.gameLogic.
/// </summary>
public abstract class CandyObject : UnityEngine.MonoBehaviour {
    /// <summary>
    /// When non-empty and a SpriteRenderer child exists, ManualStart gives the renderer one of
    /// these sprites, chosen at random.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.Sprite> sprites;
    internal Cell Cell;
    internal bool isSelected;
    internal bool activationDisabled;
    private UnityEngine.Material material;
    private UnityEngine.Vector3 initialScale;
    internal bool Ready;
    private bool activated;
    private bool activatedThis;
    /// <summary>
    /// Hard lock count, raised by LockThis. While it is above zero, CandyKill defers the kill and
    /// Delete postpones destruction.
    /// </summary>
    private int locked;
    /// <summary>
    /// Soft lock count from LockFall and BlockInput; it does not defer kills, but Delete waits for
    /// it to return to zero.
    /// </summary>
    private int softLocked;
    /// <summary>
    /// Set when a kill is requested while hard-locked; UnlockThis performs the kill once `locked`
    /// returns to zero.
    /// </summary>
    internal bool needToKill;
    private UnityEngine.SpriteRenderer render;
    private bool checkBurnScheduled;
    internal bool killed;
    /// <summary>
    /// Fall speed in local units per second. Drop adds 40 per second, and a following Drop keeps it
    /// only if the previous move ended in the last frame.
    /// </summary>
    private float velocity;
    private int lastVelocityFrame;
    private UnityEngine.Vector3 lastDirection;
    private bool killEffectPlayed;
    private bool animated;
    private bool ReadyInProgress;
    /// <summary>
    /// Shared counter that gives each created piece a distinct number in its GameObject name.
    /// </summary>
    private static int nameIndex;
    /// <summary>
    /// lockedFall, lockedInput and lockedCommon record how many of each kind of gameLogic lock this
    /// piece holds, so UnlockAll can release each kind exactly that many times.
    /// </summary>
    private int lockedFall;
    private int lockedInput;
    private int lockedCommon;
    /// <summary>
    /// Set at the start of every kill path and never cleared; CanPossiblyFallDown reads it to treat
    /// a dying piece below as a gap.
    /// </summary>
    private bool willBeKilled;
    private UnityEngine.GameObject cageObject;
    internal bool cage;
    private bool needToKillDirect;
    /// <summary>
    /// height and width are filled from CandyHelper.GetCandyDimensions in ManualStart and drive
    /// every footprint loop below.
    /// </summary>
    internal int height;
    internal int width;
    public abstract ItemKind GetKind();
    public abstract ColorKind GetColor();
    internal bool Selected {
        set {
            isSelected = value;
            // The tint is white at half alpha when selected and grey at half alpha otherwise;
            // `material` is only assigned when a renderer was found.
            material.SetColor("_TintColor", (value ? new UnityEngine.Color(1f, 1f, 1f, 0.5f) : new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f)));
        }
    }
    /// <summary>
    /// Default burn behaviour does nothing. BurnCoroutine runs it on gameLogic, so this object's
    /// StopAllCoroutines does not stop that run, while Activate runs it on this object.
    /// </summary>
    protected virtual System.Collections.IEnumerator ActivateCoroutine(bool scores, BurnKind burnKind, int pathLength, int index, int x2count) {
        yield break;
    }
    public virtual void CheckBurnPrivate(bool forced) {
    }
    public virtual bool CanExplode() {
      return false;
    }
    /// <summary>
    /// The burn check runs now only if the game is unlocked or the call is forced; otherwise it is
    /// deferred to Update through the scheduled flag. A killed piece does nothing.
    /// </summary>
    public void CheckBurn(bool forced) {
        if (this.killed) {
            return;
        }
        if (The.gameLogic.IsUnlocked() || forced) {
            CheckHarvest();
            CheckBurnPrivate(forced);
        }
        else {
            ScheduleCheckBurn();
        }
    }
    /// <summary>
    /// The flag is consumed in Update once the game is ready and this piece holds no hard lock. The
    /// lose timer is reset here as well.
    /// </summary>
    protected void ScheduleCheckBurn() {
        this.checkBurnScheduled = true;
        The.gameLogic.ResetLoseTimer();
    }
    protected virtual void CheckHarvest() {
    }
    /// <summary>
    /// Starts the burn at most once per piece, guarded by activatedThis. Unlike Activate, it skips
    /// the cage check, TryBurn and AddToBurned.
    /// </summary>
    public void BurnCoroutine(bool scores, BurnKind burnKind, int pathLength, int index) {
        if (!this.activatedThis && !this.activationDisabled) {
            this.activatedThis = true;
            The.gameLogic.StartCoroutine(ActivateCoroutine(scores, burnKind, pathLength, index, 0));
        }
    }
    protected virtual bool TryBurn(int pathLength, BurnKind burnKind) {
      return true;
    }
    /// <summary>
    /// Dimensions are read first because SetCell uses width and height. initialScale is captured
    /// before any pulse animation changes the scale.
    /// </summary>
    public void ManualStart(Cell cell) {
        CandyHelper.GetCandyDimensions(GetKind(), out this.width, out this.height);
        this.render = base.transform.GetComponentInChildren<UnityEngine.SpriteRenderer>();
        if (this.render != null) {
            this.material = this.render.material;
            this.material.shader = GamePrefabs.instance.ObjectsShader;
        }
        this.initialScale = base.transform.localScale;
        if (this.sprites != null && this.sprites.Count > 0 && this.render != null) {
            this.render.sprite = this.sprites[UnityEngine.Random.Range(0, this.sprites.Count)];
        }
        base.gameObject.AddComponent<CandyObjectTouch>();
        // The cell's cage flag is consumed, so only this piece gets the cage.
        if (cell.cellConfig.cage) {
            cell.cellConfig.cage = false;
            AddCage();
        }
        SetCell(cell, null, true, false);
        // A new piece inherits the velocity of the piece below it, so it falls in step with a
        // moving column.
        CandyObject below = GetNeighbour(0, 1);
        if (below != null) {
            this.velocity = below.velocity;
        }
        // The section index comes first. For example, section 2, column 3, row 5 gives "2x3x5 Kind
        // Color N", where N is the running nameIndex.
        base.name = string.Format("{5}x{0}x{1} {2} {3} {4}", new object[] {
            cell.column,
            cell.row,
            GetKind(),
            GetColor(),
            nameIndex++,
            The.gameLogic.currentSectionIndex
        });
        The.gameLogic.OnCreateCandy(this);
    }
    /// <summary>
    /// Calls Animate by name after `time` seconds; Animate and StopAnimating cancel this pending
    /// call.
    /// </summary>
    internal void AnimateIn(float time) {
        Invoke("Animate", time);
    }
    /// <summary>
    /// Cancelling the invoke and restarting the coroutine by name keeps at most one pulse loop
    /// running.
    /// </summary>
    internal void Animate() {
        this.animated = true;
        CancelInvoke("Animate");
        StopCoroutine("AnimateCoroutine");
        StartCoroutine("AnimateCoroutine");
    }
    /// <summary>
    /// Pulses forever between initialScale/1.2 and initialScale*1.2, taking 0.8 seconds each way
    /// plus one idle frame, until it is stopped by name or by StopAllCoroutines.
    /// </summary>
    private System.Collections.IEnumerator AnimateCoroutine() {
        while (true) {
            UnityEngine.Vector3 largeScale = (this.initialScale*1.2f);
            UnityEngine.Vector3 smallScale = (this.initialScale/1.2f);
            {
                Timer t = new Timer(0.8f);
                while (!t.IsEnded()) {
                    base.transform.localScale = UnityEngine.Vector3.Lerp(smallScale, largeScale, t.GetCompletePercent());
                    yield return null;
                }
            }
            {
                Timer t = new Timer(0.8f);
                while (!t.IsEnded()) {
                    base.transform.localScale = UnityEngine.Vector3.Lerp(largeScale, smallScale, t.GetCompletePercent());
                    yield return null;
                }
            }
            yield return null;
        }
    }
    /// <summary>
    /// `this != null` is Unity's destroyed-object test. The scale is restored only for a pulsing
    /// piece that is not dying, so the kill shrink is not undone.
    /// </summary>
    internal void StopAnimating() {
        if (this != null) {
            CancelInvoke("Animate");
            StopCoroutine("AnimateCoroutine");
            if (!this.killed && !this.needToKill && this.animated) {
                base.transform.localScale = this.initialScale;
            }
        }
        this.animated = false;
    }
    /// <summary>
    /// Offsets are in columns and rows; row+1 is the cell below and row-1 the cell above, as used
    /// throughout this class.
    /// </summary>
    public CandyObject GetNeighbour(int dx, int dy) {
        if (this.Cell == null) {
            return null;
        }
        Cell neighbour = The.gameLogic.GetCell((this.Cell.column + dx), (this.Cell.row + dy));
        if (neighbour != null) {
            return neighbour.candy;
        }
        else {
            return null;
        }
    }
    public Cell GetNeighbourCell(int dx, int dy) {
        if (this.Cell == null) {
            return null;
        }
        return The.gameLogic.GetCell((this.Cell.column + dx), (this.Cell.row + dy));
    }
    public void SetCell(Cell newCell, System.Action onReady, bool bounce, bool forced) {
        SetCellRaw(newCell);
        NormalizePosition(onReady, bounce, forced);
    }
    /// <summary>
    /// Logs an error if the current anchor cell still holds another piece. It then claims the
    /// anchor and every covered cell. For a piece taller than one cell, each top-row cell's Down
    /// skips the footprint: for example, height 2 at row 3 points Down at row 5.
    /// </summary>
    public void SetCellRaw(Cell newCell) {
        if (this.Cell != null && this.Cell.candy != null && this.Cell.candy != this) {
            UnityEngine.Debug.LogError(("Replacing candy " + this.Cell.candy + " with " + this + " at " + newCell));
        }
        this.Cell = newCell;
        this.Cell.candy = this;
        for (int i = 0; i < this.width; i++) {
            for (int j = 0; j < this.height; j++) {
                if (i != 0 || j != 0) {
                    The.gameLogic.GetCell((this.Cell.column + i), (this.Cell.row + j)).candy = this;
                }
            }
        }
        if (this.height > 1) {
            for (int i = 0; i < this.width; i++) {
                The.gameLogic.GetCell((this.Cell.column + i), this.Cell.row).Down = The.gameLogic.GetCell((this.Cell.column + i), (this.Cell.row + this.height));
            }
        }
    }
    /// <summary>
    /// Acts only while the anchor cell still points to this piece. It restores each top-row Down to
    /// row+1 and clears only covered cells that still reference this piece.
    /// </summary>
    public void ClearCell() {
        if (this.Cell == null || this.Cell.candy == null) {
            return;
        }
        if (this.Cell.candy == this) {
            if (this.height > 1) {
                for (int i = 0; i < this.width; i++) {
                    The.gameLogic.GetCell((this.Cell.column + i), this.Cell.row).Down = The.gameLogic.GetCell((this.Cell.column + i), (this.Cell.row + 1));
                }
            }
            for (int i = 0; i < this.width; i++) {
                for (int j = 0; j < this.height; j++) {
                    if (i != 0 || j != 0) {
                        Cell covered = The.gameLogic.GetCell((this.Cell.column + i), (this.Cell.row + j));
                        if (covered.candy == this) {
                            covered.candy = null;
                        }
                    }
                }
            }
            this.Cell.candy = null;
            this.Cell = null;
        }
    }
    /// <summary>
    /// If the piece is more than 0.01 units from its target, Ready is cleared and the piece moves
    /// by Fly when forced or by Drop otherwise. If it is already in place, the callback runs at
    /// once.
    /// </summary>
    public void NormalizePosition(System.Action onReady, bool bounce, bool forced) {
        // The callback snaps the piece into place and starts the Ready delay. It defers the burn
        // check while the piece may keep falling, so no match is taken mid-fall, and only then
        // runs onReady.
        System.Action callback = ()=> {
                SetReadyTrue();
                base.transform.localPosition = GetLocalPosition();
                if (MaybeWillFallDown() || CanFallDown()) {
                    ScheduleCheckBurn();
                }
                else {
                    CheckBurn(false);
                }
                if (onReady != null) {
                    onReady();
                }
        }
        ;
        float distance = UnityEngine.Vector3.Distance(GetLocalPosition(), base.transform.localPosition);
        if (distance > 0.01f) {
            SetReadyFalse();
            if (forced) {
                StartCoroutine(Fly(callback, GetLocalPosition() - base.transform.localPosition));
            }
            else {
                StartCoroutine(Drop(bounce, callback, GetLocalPosition() - base.transform.localPosition));
            }
        }
        else {
            callback();
        }
    }
    /// <summary>
    /// Single-cell pieces use the cell position; larger pieces are centred on their footprint.
    /// </summary>
    UnityEngine.Vector3 GetLocalPosition() {
        if (this.height == 1 && this.width == 1) {
            return this.Cell.localPosition;
        }
        else {
            return GetTargetPosition(this.Cell.column, this.Cell.row, this.width, this.height);
        }
    }
    /// <summary>
    /// The centre is at column+(width-1)/2 and row+(height-1)/2. For example, width 2 at column 4
    /// gives 4.5.
    /// </summary>
    public static UnityEngine.Vector3 GetTargetPosition(int column, int row, int width, int height) {
        return Cell.GetTargetPosition((((column + ((width - 1)/2f))))
            , (((row + ((height - 1)/2f)))));
    }
    void SetReadyTrue() {
        StartCoroutine("SetReady");
    }
    /// <summary>
    /// Stopping the SetReady coroutine by name means a delayed Ready from an earlier move cannot
    /// land after a new move has started.
    /// </summary>
    public void SetReadyFalse() {
        Ready = false;
        ReadyInProgress = false;
        StopCoroutine("SetReady");
    }
    /// <summary>
    /// ReadyInProgress is true during the 0.1 second wait, which IsUnlockedAndReadyOnProgress
    /// counts as ready. A second burn check runs once Ready is set.
    /// </summary>
    System.Collections.IEnumerator SetReady() {
        ReadyInProgress = true;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        Ready = true;
        ReadyInProgress = false;
        CheckBurn(false);
    }
    /// <summary>
    /// Velocity resets to 0 unless the previous move ended in the last frame. A change of direction
    /// greater than 0.2 divides it by 4. Each frame the piece advances velocity*deltaTime; for
    /// example, velocity 8 with deltaTime 0.02 moves 0.16 units and raises velocity to 8.8. The
    /// step that would reach the target ends the loop, and the piece is then snapped.
    /// </summary>
    System.Collections.IEnumerator Drop(bool bounce, System.Action callback, UnityEngine.Vector3 direction) {
        // Cancelling here means a chain of back-to-back drops plays only the sound scheduled by
        // the last landing.
        CancelInvoke("PlayDropSound");
        float targetPath = direction.magnitude;
        direction = direction.normalized;
        float path = 0;
        if (this.lastVelocityFrame + 1 < UnityEngine.Time.frameCount) {
            this.velocity = 0;
        }
        if (UnityEngine.Vector3.Distance(direction, this.lastDirection) > 0.2f) {
            this.velocity /= 4;
        }
        lastDirection = direction;
        CheckCollision();
        while (true) {
            float currentPath = this.velocity*UnityEngine.Time.deltaTime;
            path = (path + currentPath);
            if (path >= targetPath) {
                break;
            }
            base.transform.localPosition += direction*currentPath;
            this.velocity += 40f*UnityEngine.Time.deltaTime;
            CheckCollision();
            yield return null;
        }
        // The piece may have been unlinked during the fall; in that case the callback is never
        // run.
        if (this.Cell == null) {
            yield break;
        }
        base.transform.localPosition = GetLocalPosition();
        bool canFallDown = CanFallDown();
        bool maybeWillFallDown = MaybeWillFallDown();
        Invoke("PlayDropSound", 0.005f);
        // A bounce happens only when the piece has landed but the cell below may still move.
        // Velocity is reversed and scaled by 0.15, and the piece rises and decelerates until
        // `path` returns above zero.
        if (!canFallDown && maybeWillFallDown && bounce) {
            path = 0;
            this.velocity = -this.velocity*0.15f;
            while (true) {
                float currentPath = this.velocity*UnityEngine.Time.deltaTime;
                path = (path + currentPath);
                if (path > 0) {
                    break;
                }
                base.transform.localPosition += direction*currentPath;
                this.velocity += 40f*UnityEngine.Time.deltaTime;
                yield return null;
            }
        }
        this.lastVelocityFrame = UnityEngine.Time.frameCount;
        if (this.Cell == null) {
            yield break;
        }
        base.transform.localPosition = GetLocalPosition();
        callback();
    }
    void PlayDropSound() {
        SoundFxManager.instance.PlayCandyDropSound();
    }
    /// <summary>
    /// Moves at a constant 7.5 units per second. Setting lastVelocityFrame at the end lets an
    /// immediately following Drop start at that speed.
    /// </summary>
    System.Collections.IEnumerator Fly(System.Action callback, UnityEngine.Vector3 direction) {
        float targetPath = direction.magnitude;
        direction = direction.normalized;
        float path = 0;
        lastDirection = direction;
        this.velocity = 7.5f;
        while (true) {
            float currentPath = this.velocity*UnityEngine.Time.deltaTime;
            path = (path + currentPath);
            if (path >= targetPath) {
                break;
            }
            base.transform.localPosition += direction*currentPath;
            yield return null;
        }
        if (this.Cell == null) {
            yield break;
        }
        base.transform.localPosition = GetLocalPosition();
        this.lastVelocityFrame = UnityEngine.Time.frameCount;
        if (this.Cell == null) {
            yield break;
        }
        base.transform.localPosition = GetLocalPosition();
        callback();
    }
    /// <summary>
    /// Only the piece directly below in the same column is considered. Within 0.8 units, this
    /// piece's speed is capped at that piece's speed so it does not overtake it.
    /// </summary>
    void CheckCollision() {
        if (this.Cell == null) {
            return;
        }
        Cell below = The.gameLogic.GetCell(this.Cell.column, (this.Cell.row + 1));
        if (below != null && below.candy != null && below.candy != this && UnityEngine.Vector3.Distance(base.transform.localPosition, below.candy.transform.localPosition) < 0.8f) {
            this.velocity = System.Math.Min(this.velocity, below.candy.velocity);
        }
    }
    /// <summary>
    /// True when this piece can move and the cell below can move. The cell must also be either
    /// empty or hold a piece whose velocity vector differs by more than 0.2 from this one's, which
    /// means it is still moving relative to this piece.
    /// </summary>
    internal bool MaybeWillFallDown() {
        Cell cell = The.gameLogic.GetCell(this.Cell.column, (this.Cell.row + 1));
        return CanMove() && cell != null && cell.CanMove() && (cell.candy == null || UnityEngine.Vector2.Distance(cell.candy.velocity*cell.candy.lastDirection, this.velocity*this.lastDirection) > 0.2f);
    }
    /// <summary>
    /// gameLogic.OnDestroyCandy is notified only on the first request. When unlocked or forced, the
    /// kill runs now. Otherwise the effect plays immediately and the kill is deferred with its
    /// `direct` flag. A further request while one is pending changes nothing.
    /// </summary>
    public void CandyKill(bool forced, bool stopCoroutines, bool effect, bool direct) {
        this.willBeKilled = true;
        if (!this.killed && !this.needToKill) {
            The.gameLogic.OnDestroyCandy(this);
        }
        if (this.locked == 0 || forced) {
            KillRaw(stopCoroutines, effect, direct);
        }
        else if (!this.needToKill) {
            if (effect) {
                KillEffectPrivate();
            }
            this.needToKill = true;
            this.needToKillDirect = direct;
        }
    }
    public virtual void Kill(bool direct) {
        CandyKill(false, true, true, direct);
    }
    /// <summary>
    /// The old cells are cleared before the new ones are claimed, so the old footprint's links are
    /// released.
    /// </summary>
    public void MoveToCell(Cell emptyCell, System.Action callback, bool bounce, bool forced) {
        ClearCell();
        SetCell(emptyCell, callback, bounce, forced);
    }
    /// <summary>
    /// A caged piece may not enter a cell whose content kind is not None.
    /// </summary>
    public virtual bool CanMoveTo(Cell cell) {
        if (this.cage && IsFallingToJelly(cell)) {
            return false;
        }
        if (cell == null || cell.candy != null || !cell.CanMove()) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Only the anchor column goes through the overridable CanMoveTo. The other columns of a wide
    /// piece use the plain empty-and-movable test on their Down cells.
    /// </summary>
    public virtual bool CanFallDown() {
        if (!CanMove()) {
            return false;
        }
        Cell down = this.Cell.Down;
        if (!CanMoveTo(down)) {
            return false;
        }
        for (int i = 1; i < this.width; i++) {
            down = The.gameLogic.GetCell((this.Cell.column + i), this.Cell.row).Down;
            if (down == null || down.candy != null || !down.CanMove()) {
                return false;
            }
        }
        return true;
    }
    public bool IsUnlockedAndReadyOnProgress() {
        return this.locked == 0 && (Ready || ReadyInProgress);
    }
    /// <summary>
    /// OnCandyKilled runs before KillSilent because it walks the footprint from this.Cell, which
    /// ClearCell sets to null.
    /// </summary>
    public void KillRaw(bool stopCoroutines, bool effect, bool direct) {
        this.willBeKilled = true;
        if (!this.killed) {
            OnCandyKilled(direct);
            KillSilent(stopCoroutines, effect);
        }
    }
    /// <summary>
    /// Each covered cell's content is cleared if the subclass allows it. Direct kills also notify
    /// gameLogic once per covered cell.
    /// </summary>
    protected virtual void OnCandyKilled(bool direct) {
        for (int i = 0; i < this.width; i++) {
            for (int j = 0; j < this.height; j++) {
                Cell covered = The.gameLogic.GetCell((this.Cell.column + i), (this.Cell.row + j));
                if (CanClearContent()) {
                    covered.ClearContent();
                }
                if (direct) {
                    The.gameLogic.OnNeighbourKilled4(covered.column, covered.row);
                }
            }
        }
    }
    protected virtual bool CanClearContent() {
        return true;
    }
    /// <summary>
    /// Animation stops before ClearCell. needToKill is cleared before UnlockAll, so the unlocks it
    /// triggers do not re-enter KillRaw. With stopCoroutines, every held lock is released before
    /// the coroutines that hold them are stopped.
    /// </summary>
    public void KillSilent(bool stopCoroutines, bool effect) {
        this.willBeKilled = true;
        if (this.killed) {
            UnityEngine.Debug.LogWarning("Already killed?");
            return;
        }
        if (this == null) {
            UnityEngine.Debug.LogWarning("Already killed");
            return;
        }
        StopAnimating();
        ClearCell();
        this.needToKill = false;
        if (stopCoroutines) {
            UnlockAll();
            CheckLocks();
            StopAllCoroutines();
        }
        this.killed = true;
        StartCoroutine(Delete(effect));
    }
    /// <summary>
    /// Without an effect, the piece vanishes by zero scale. Destruction waits one second and then
    /// until no hard or soft lock remains. Running tweens are stopped before the GameObject is
    /// destroyed.
    /// </summary>
    System.Collections.IEnumerator Delete(bool effect) {
        if (effect) {
            KillEffectPrivate();
        }
        else {
            base.transform.localScale = UnityEngine.Vector3.zero;
        }
        yield return new UnityEngine.WaitForSeconds(1);
        while (IsLocked() || IsLockedSoft()) {
            yield return null;
        }
        iTween.Stop(base.gameObject);
        CheckLocks();
        Destroy(base.gameObject);
    }
    void CheckLocks() {
        if (IsLocked()) {
            UnityEngine.Debug.LogError("StopAllCoroutines on locked " + this);
        }
    }
    /// <summary>
    /// Both the deferred path in CandyKill and Delete call this, so the flag keeps the effect from
    /// playing twice.
    /// </summary>
    void KillEffectPrivate() {
        StopAnimating();
        if (this.killEffectPlayed) {
            return;
        }
        this.killEffectPlayed = true;
        KillEffect();
    }
    protected virtual void KillEffect() {
        iTween.ScaleTo(base.gameObject, UnityEngine.Vector3.zero, 0.8f);
        UnityEngine.Object.Instantiate(GamePrefabs.instance.starParticles, base.transform.position, UnityEngine.Quaternion.identity);
    }
    /// <summary>
    /// Consumes a scheduled burn check once the game is ready and this piece is not hard-locked. If
    /// the anchor cell no longer points to this piece, the piece is force-killed with no effect.
    /// </summary>
    protected void Update() {
        if (this.killed || this.needToKill || this.Cell == null) {
            return;
        }
        if (this.Cell != null && this.checkBurnScheduled && The.gameLogic.IsReady() && !IsLocked()) {
            this.checkBurnScheduled = false;
            CheckHarvest();
            CheckBurnPrivate(false);
        }
        if (!this.killed && this.Cell.candy != this) {
            UnityEngine.Debug.LogError("Unknown candy " + this);
            CandyKill(true, true, false, false);
        }
    }
    public bool CanMove() {
        return CanMoveInternal() && this.Cell.CanMove();
    }
    public virtual bool CanMoveInternal() {
        return !this.killed && !this.needToKill;
    }
    public virtual bool CanBeActivated() {
        return !this.cage && this.Cell.IsVisible();
    }
    protected void Harvest() {
        The.gameLogic.OnKeyCollected();
        AddScore(BurnKind.Direct, 1, 0, 0);
        The.gameLogic.OnHarvestCollected(this);
        Kill(false);
    }
    /// <summary>
    /// One Lock raises three counters: lockedCommon, locked and the game's lock.
    /// </summary>
    public void Lock() {
        if (this.killed) {
            return;
        }
        this.lockedCommon++;
        LockThis();
        The.gameLogic.Lock();
    }
    protected void LockThis() {
        if (this.killed) {
            return;
        }
        this.locked++;
    }
    protected void LockThisSoft() {
        if (this.killed) {
            return;
        }
        this.softLocked++;
    }
    protected void UnlockThisSoft() {
        this.softLocked--;
    }
    /// <summary>
    /// Dropping the last hard lock performs a deferred kill. Its effect already played in
    /// CandyKill, and the killEffectPlayed flag stops it from playing again.
    /// </summary>
    protected void UnlockThis() {
        this.locked--;
        if (!IsLocked() && this.needToKill) {
            KillRaw(true, true, this.needToKillDirect);
        }
    }
    /// <summary>
    /// The game lock is released before UnlockThis, which may kill the piece.
    /// </summary>
    public void Unlock() {
        this.lockedCommon--;
        The.gameLogic.Unlock();
        UnlockThis();
    }
    protected void UnlockFall() {
        this.lockedFall--;
        UnlockThisSoft();
        The.gameLogic.UnlockFall();
    }
    protected void LockFall() {
        if (this.killed) {
            return;
        }
        this.lockedFall++;
        LockThisSoft();
        The.gameLogic.LockFall();
    }
    protected void BlockInput() {
        if (this.killed) {
            return;
        }
        this.lockedInput++;
        LockThisSoft();
        The.gameLogic.BlockInput();
    }
    protected void UnblockInput() {
        this.lockedInput--;
        UnlockThisSoft();
        The.gameLogic.UnblockInput();
    }
    public bool IsLocked() {
        return this.locked > 0;
    }
    public bool IsLockedSoft() {
        return this.softLocked > 0;
    }
    /// <summary>
    /// Each loop calls the matching release until its counter is zero, so gameLogic receives one
    /// unlock for every lock this piece took.
    /// </summary>
    void UnlockAll() {
        while (this.lockedFall > 0) {
            UnlockFall();
        }
        while (this.lockedInput > 0) {
            UnblockInput();
        }
        while (this.lockedCommon > 0) {
            Unlock();
        }
    }
    void OnDestroy() {
        if (IsLocked() || IsLockedSoft()) {
            UnityEngine.Debug.LogWarning("Destroying locked candy " + this);
        }
    }
    /// <summary>
    /// A caged piece only loses its cage and does not burn. Otherwise the burn happens at most once
    /// and only if TryBurn agrees. The cell is registered as burned, and the piece runs ActivateOne
    /// at once or starts its coroutine on this object.
    /// </summary>
    internal void Activate(int pathLength, BurnKind burnKind, int index, int x2count) {
        if (this.cage) {
            RemoveCage();
        }
        else if (!this.activatedThis && TryBurn(pathLength, burnKind)) {
            this.activatedThis = true;
            The.gameLogic.AddToBurned(this.Cell);
            if (CanBeActivatedOne()) {
                ActivateOne();
            }
            else {
                StartCoroutine(ActivateCoroutine(true, burnKind, pathLength, index, x2count));
            }
        }
    }
    public bool CanBeActivated(CandyObject candy) {
        return !this.cage && CanBeActivatedInternal(candy);
    }
    public virtual bool CanBeActivatedInternal(CandyObject candy) {
        return false;
    }
    protected virtual void AddScore(BurnKind burnKind, int pathLength, int index, int x2count) {
        The.gameLogic.AddScoreNoMult((ScoresSetup.GetScore(GetKind(), burnKind, pathLength, index, x2count)), base.gameObject, GetColor());
    }
    /// <summary>
    /// A target colour of Random accepts any colour, but the kind must match exactly.
    /// </summary>
    public bool Fit(ItemCount target) {
        ColorKind color = GetColor();
        ItemKind kind = GetKind();
        return target.ItemKind == kind && (target.Color == ColorKind.Random || target.Color == color);
    }
    public virtual void OnNeighbourKilled() {
        if (this.cage) {
            RemoveCage();
        }
    }
    /// <summary>
    /// Sums, over the four neighbours, each neighbour cell's score plus the neighbour score of the
    /// piece on it, then adds this cell's own score.
    /// </summary>
    public virtual int GetObjectEstimatedScore() {
        int score = 0;
        foreach (GameLogic.XY offset in GameLogic.Neighbours4) {
            Cell neighbourCell = GetNeighbourCell(offset.x, offset.y);
            if (neighbourCell != null) {
                score += neighbourCell.GetNeighbourEstimatedScore();
                if (neighbourCell.candy != null ) {
                    score += neighbourCell.candy.GetNeighbourEstimatedScore();
                }
            }
        }
        score += this.Cell.GetEstimatedScore();
        return score;
    }
    /// <summary>
    /// A piece contributes 1 to a neighbour's estimate only when its cell is flooded.
    /// </summary>
    protected virtual int GetNeighbourEstimatedScore() {
        if (The.gameLogic.waterFlow.IsFlooded(this.Cell.column, this.Cell.row)) {
            return 1;
        }
        else {
            return 0;
        }
    }
    public virtual void AfterMove() {
    }
    /// <summary>
    /// Also true when the piece below is already marked to be killed, because its cell will soon
    /// free up.
    /// </summary>
    public bool CanPossiblyFallDown() {
        if (CanFallDown()) {
            return true;
        }
        if (this.Cell.Down != null && this.Cell.Down.candy != null && this.Cell.Down.candy.WillBeKilled()) {
            return true;
        }
        return false;
    }
    public bool WillBeKilled() {
        return this.willBeKilled;
    }
    public virtual bool CanBeAffectedWithSplash() {
        return true;
    }
    /// <summary>
    /// Checks a sideways slide into column-1 on the same row. In basement mode, it is allowed only
    /// when there is no available cell below.
    /// </summary>
    public bool CanMoveLeft(bool basement) {
        return !this.killed && CanMove() && CanFallDiagonal((-1), 0) && (!basement || this.Cell.Down == null || !this.Cell.Down.cellConfig.isAvalable);
    }
    /// <summary>
    /// After the raw target test, scans the target column upward from this piece's row until a
    /// missing or non-fillable cell. If any piece there can fall straight down, the diagonal move
    /// is refused so that piece falls first.
    /// </summary>
    public bool CanFallDiagonal(int dx, int dy) {
        if (!CanFallDiagonalRaw(dx, dy)) {
            return false;
        }
        for (int i = 0; i < The.gameLogic.MaxSize; i++) {
            Cell above = The.gameLogic.GetCell((this.Cell.column + dx), (this.Cell.row - i));
            if (above == null || !above.CanFill()) {
                break;
            }
            if (above.candy != null && above.candy.CanFallDown()) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The target must exist, be available, empty and movable, and must not be a generating cell.
    /// It must also pass this piece's own CanMoveTo.
    /// </summary>
    protected bool CanFallDiagonalRaw(int dx, int dy) {
        Cell cell = The.gameLogic.GetCell((this.Cell.column + dx), (this.Cell.row + dy));
        if (cell != null && cell.cellConfig.isAvalable && cell.candy == null && cell.CanMove() && !cell.CanGenerate() && CanMoveTo(cell)) {
            return true;
        }
        return false;
    }
    public virtual void RemoveCage() {
        if (this.cage) {
            this.cage = false;
            SoundUtils.PlaySound(SoundFxManager.instance.destroyOfCage, 1);
            UnityEngine.Object.Instantiate(GamePrefabs.instance.starParticles, base.transform.position, UnityEngine.Quaternion.identity);
            Destroy(this.cageObject);
            OnCageRemoved();
        }
    }
    protected virtual void OnCageRemoved() {
    }
    public void AddCage() {
        // The cage is a child object that RemoveCage destroys.
        this.cageObject = NGUITools.AddChild(base.gameObject, GamePrefabs.instance.cage);
        this.cage = true;
    }
    public virtual void ActivateOne() {
    }
    public bool CanBeActivatedOne() {
        return !this.cage && CanBeActivatedInternal();
    }
    public virtual bool CanBeActivatedInternal() {
        return false;
    }
    /// <summary>
    /// The anchor is placed height-1 rows above Down, so the bottom row lands on Down. For example,
    /// height 2 with Down at row 6 gives row 5. Always returns true.
    /// </summary>
    public bool CheckAndFallDown() {
        Cell cell = The.gameLogic.GetCell(this.Cell.Down.column, (this.Cell.Down.row - this.height + 1));
        MoveToCell(cell, null, true, false);
        return true;
    }
    /// <summary>
    /// Diagonal falls apply only to single-cell pieces.
    /// </summary>
    public bool CanFallDiagonal() {
        return this.width == 1 && this.height == 1 && !this.killed && CanMove() && (CanFallDiagonal((-1), 1) || CanFallDiagonal(1, 1));
    }
    /// <summary>
    /// The cell's counter alternates which side is tried first: an even count tries left first, an
    /// odd count tries right first.
    /// </summary>
    public bool CheckFallDiagonal() {
        this.Cell.fallCounter++;
        if (this.Cell.fallCounter % 2 == 0) {
            return CheckFallDiagonal((-1), 1) || CheckFallDiagonal(1, 1);
        }
        else {
            return CheckFallDiagonal(1, 1) || CheckFallDiagonal((-1), 1);
        }
    }
    /// <summary>
    /// The move is refused while the piece directly below is hard-locked or not yet ready, which
    /// keeps diagonal slides from overtaking a settling column.
    /// </summary>
    bool CheckFallDiagonal(int dx, int dy) {
        if (CanFallDiagonal(dx, dy)) {
            Cell below = The.gameLogic.GetCell(this.Cell.column, (this.Cell.row + dy));
            if (below != null && below.candy != null && !below.candy.IsUnlockedAndReadyOnProgress()) {
                return false;
            }
            Cell dest = The.gameLogic.GetCell((this.Cell.column + dx), (this.Cell.row + dy));
            MoveToCell(dest, null, false, false);
            return true;
        }
        return false;
    }
    public virtual void OnWaterFlood() {
    }
    public virtual bool CanPassWater() {
        return true;
    }
    protected static bool IsFallingToJelly(Cell cell) {
        if (cell != null && cell.content != null && cell.content.GetCellKind() != CellKind.None) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Lets the cell above skip this one when falling. If there is no cell above and this is the
    /// generator, the generator role moves down one cell.
    /// </summary>
    protected void MakePassable() {
        Cell above = The.gameLogic.GetCell(this.Cell.column, this.Cell.row - 1);
        if (above != null) {
            above.Down = this.Cell.Down;
        }
        else if (this.Cell.Down != null && this.Cell.IsGenerator) {
            this.Cell.IsGenerator = false;
            this.Cell.Down.IsGenerator = true;
        }
    }
    /// <summary>
    /// Reverses MakePassable: it moves the generator role back up and points the cell above at this
    /// cell again.
    /// </summary>
    protected void MakeNotPassable() {
        if (this.Cell.Down != null && this.Cell.Down.IsGenerator) {
            this.Cell.IsGenerator = true;
            this.Cell.Down.IsGenerator = false;
        }
        Cell above = The.gameLogic.GetCell(this.Cell.column, this.Cell.row - 1);
        if (above != null) {
            above.Down = this.Cell;
        }
    }
    public virtual void OnSomeCandyKilled() {
    }
    public virtual bool CanShuffle() {
        return false;
    }
    public virtual bool ReplaceOnShuffle() {
        return false;
    }
}
