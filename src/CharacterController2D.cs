/*
 * Drives the player character: input callbacks set a movement vector and switch one action state
 * among rooting, planting, attacking and none, and FixedUpdate acts on that state each physics
 * step. Rooting refills mana up to a cap. Planting moves a placement marker to a neighbouring grid
 * cell and, on release, spawns the selected plant if the spot is free and mana suffices. Attacking
 * spends mana to slow and hit enemies around a cell. Mana and attack cooldown go to the UI every
 * physics step, and a shared one-second voice timer keeps the no-mana voice line from repeating.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.InputSystem;

public class CharacterController2D : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened controller, so other scripts can reach the player
    /// without a scene lookup.
    /// </summary>
    public static CharacterController2D instance;

    [Header("Character Attributes")]
    [SerializeField] private float walkingSpeed = 6f;
    [SerializeField] private float max_mana = 7.5f;
    [SerializeField] private float mana_regen = 2f;

    [SerializeField] private int cur_phase;
    [SerializeField] private float cur_mana;
    [SerializeField] private GameObject carriedItem;
    [SerializeField] private GameObject plant_spot;
    [SerializeField] private ParticleSystem energyParticles;

    /// <summary>
    /// Selectable plant prefabs and their costs; Awake and the switch handlers index it with
    /// cur_plant, so it needs at least one entry.
    /// </summary>
    [SerializeField] private Plant[] plants;
    private int cur_plant;

    /// <summary>
    /// Only one action runs at a time; the input handlers check it to refuse combinations such as
    /// planting while rooting.
    /// </summary>
    private Action action = Action.NONE;

    //attack
    [Header("Attack Attributes")]
    [SerializeField] private float atk_cost;
    [SerializeField] private float atk_damage = 0.5f;
    [SerializeField] private float atk_slow_duration = 5.0f;
    [SerializeField] private float atk_slow_ratio= 0.2f;
    [SerializeField] private float atk_cooldown = 3.0f;
    /// <summary>
    /// Seconds left before the next attack; FixedUpdate counts it down to zero and OnAttack refuses
    /// while it is above zero.
    /// </summary>
    private float atk_cooldown_cur = 0;

    
    /// <summary>
    /// Together with UsingVoice, throttles the no-mana voice line: after it plays, further failed
    /// attempts stay silent until this one-second timer runs out.
    /// </summary>
    private float TimerToVoice;
    private bool UsingVoice;
    Vector2 movement = Vector2.zero;
    /// <summary>
    /// Grid offset of the aimed neighbour cell, each component in -1..1; written only while
    /// planting.
    /// </summary>
    Vector2Int direction = Vector2Int.zero;


    private Bar bar;
    private Grid grid;
    private Tilemap tilemap;
    private UI ui;

    //components
    private Animator animator;

    //Flip flag
    private bool flipped;

    [SerializeField] private Rigidbody2D rb2D = null;
    [SerializeField] private SpriteRenderer spriteRenderer = null;
    [SerializeField] private Camera cam;

    
    /// <summary>
    /// Candidate values for each axis of a snapped direction.
    /// </summary>
    int[] dirRange = new int[] { -1, 0, 1 };

    /// <summary>
    /// The eight neighbour offsets in clockwise order, starting from down-left; ComputeDirection
    /// moves one step along this ring.
    /// </summary>
    Vector2Int[] dirTranslate = new Vector2Int[] 
    {
        new Vector2Int(-1,-1),
        new Vector2Int(-1, 0),
        new Vector2Int(-1, 1),
        new Vector2Int(0, 1),
        new Vector2Int(1, 1),
        new Vector2Int(1, 0),
        new Vector2Int(1, -1),
        new Vector2Int(0, -1)
    };

    /// <summary>
    /// Whether the current planting session began from a mouse; FixedUpdate then aims at the cursor
    /// instead of along the movement input.
    /// </summary>
    bool usingMouse = false;
    /// <summary>
    /// Caches components and scene objects, hands the plant list and attack cost to the UI, and
    /// gives the placement marker the first plant's sprite and tint; a UI object must exist in the
    /// scene and plants must not be empty.
    /// </summary>
    private void Awake() {
        instance = this;
        CanDoActions = true;
        rb2D = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        cam = FindObjectOfType<Camera>();
        grid = FindObjectOfType<Grid>();
        animator = GetComponent<Animator>();
        ui = FindObjectOfType<UI>();
        ui.Init(this.plants, this.atk_cost);

        //apply animected sprite
        plant_spot.GetComponent<SpriteRenderer>().sprite = plants[cur_plant].plant.GetComponentInChildren<SpriteRenderer>().sprite;
        plant_spot.GetComponent<SpriteRenderer>().color = plants[cur_plant].plant.GetComponentInChildren<SpriteRenderer>().color;
    }

    /// <summary>
    /// Refreshes facing, cooldown, UI and the voice timer every physics step whatever the action,
    /// then applies the current action.
    /// </summary>
    private void FixedUpdate() {
        //Flip feet direction
        spriteRenderer.flipX = !flipped;

        // Clamped so the cooldown settles at exactly zero instead of going negative.
        atk_cooldown_cur = Mathf.Max(atk_cooldown_cur - Time.fixedDeltaTime, 0);

        ui.SetMana(cur_mana, max_mana);
        ui.SetCooldown(this.atk_cooldown_cur, this.atk_cooldown);

        if(UsingVoice)
        {
            // Inside FixedUpdate Unity returns the fixed time step from Time.deltaTime, so this
            // timer and the mana regen advance per physics step.
            TimerToVoice -= Time.deltaTime;
            if(TimerToVoice <= 0)
            {
                UsingVoice = false;
            }
        }

        switch (action) {
            case Action.ROOTING:
                // Example: with regen 2 and a 0.02 s step each step adds 0.04 mana, so an empty
                // bar reaches 7.5 after 3.75 seconds of rooting.
                cur_mana += Time.deltaTime* mana_regen;
                cur_mana = System.Math.Min(max_mana, cur_mana);
                break;
            case Action.PLANTING:
                // Writes the field, so the next attack aims at the last planting cell.
                direction = Vector2Int.zero;

                // The character does not move while planting; the marker snaps to the centre of
                // the cell next to the player's cell in the aimed direction.
                if (usingMouse) {
                Vector2 mouseDirection = ((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)this.transform.position).normalized;
                    direction = ComputeDirection(mouseDirection);
                } else {
                    direction = ComputeDirection(movement);
                }

                Vector3Int cellPosition = grid.WorldToCell(this.transform.position) + new Vector3Int(direction.x, direction.y, 0);
                plant_spot.transform.position = grid.GetCellCenterWorld(cellPosition);
                break;
            // NONE and ATTACK both move the body; with speed 6 and unit input, MovePosition covers
            // 0.12 units per 0.02 s step.
            default:
                animator.SetFloat("Velocity", (Vector2.Distance(movement, Vector2.zero)));
                rb2D.MovePosition(rb2D.position + movement * walkingSpeed * Time.fixedDeltaTime);
                break;
        }
    }

    /// <summary>
    /// Snaps each normalized axis to the nearest of -1, 0, 1 (OrderBy is stable, so ties go to the
    /// earlier value and 0.5 becomes 0), then returns the next entry of dirTranslate, turning the
    /// snapped offset 45 degrees clockwise. Example: input (1, 0) snaps to (1, 0) at index 5 and
    /// returns (1, -1). A zero vector snaps to (0, 0), which is not in the table, so IndexOf gives
    /// -1 and the result is entry 0, (-1, -1).
    /// </summary>
    Vector2Int ComputeDirection(Vector3 movement) {
        Vector2Int new_direction = Vector2Int.zero;
        new_direction.x = dirRange.Select(p => new { Value= p, Difference = System.Math.Abs(p - movement.normalized.x) }).OrderBy(p => p.Difference).First().Value;
        new_direction.y = dirRange.Select(p => new { Value= p, Difference = System.Math.Abs(p - movement.normalized.y) }).OrderBy(p => p.Difference).First().Value;
        
        new_direction = dirTranslate[(System.Array.IndexOf(dirTranslate, new_direction) + 1) % dirTranslate.Length];
        return new_direction;
    }

    /// <summary>
    /// Keeps the last input vector, which FixedUpdate applies every step. Zero x leaves the facing
    /// unchanged; FixedUpdate inverts flipped, so moving left leaves flipX off and moving right
    /// turns it on.
    /// </summary>
    public void OnMove(InputAction.CallbackContext context) {
        movement = context.ReadValue<Vector2>();
        if (movement.x < 0) flipped = true;
        else if (movement.x > 0) flipped = false;
    }

    /// <summary>
    /// Cleared by other code to block rooting and planting; attacking, plant switching and picking
    /// ignore it.
    /// </summary>
    public bool CanDoActions = true;
    /// <summary>
    /// Rooting lasts from press (Started) to release (Canceled). Any root input while planting only
    /// cancels the placement and hides the marker, without spending mana.
    /// </summary>
    public void OnRoot(InputAction.CallbackContext context) {

        if (!CanDoActions)
            return;
        
        //If trying to root while in plant mode -> cancel plant mode
        if (this.action == Action.PLANTING) {
            this.action = Action.NONE;
            plant_spot.SetActive(false);
            return;
        }
        //If trying to root while attacking -> not possible
        if (this.action == Action.ATTACK) {
            return;
        }


        switch (context.phase) {
            case InputActionPhase.Started:
                FMODUnity.RuntimeManager.PlayOneShot("event:/Foley/ToRoot");
                this.action = Action.ROOTING;
                animator.SetBool("Root", true);
                energyParticles.enableEmission = true;
                break;
            case InputActionPhase.Canceled:
                // A release that did not follow a root start must not clear whatever action is
                // running.
                if (this.action != Action.ROOTING) return;
                this.action = Action.NONE;
                animator.SetBool("Root", false);
                energyParticles.enableEmission = false;

                break;
        }

    }

    /// <summary>
    /// Press enters aiming mode and shows the marker; release tries to plant at the marker
    /// position.
    /// </summary>
    public void OnPlant(InputAction.CallbackContext context) {
        if (!CanDoActions)
            return;
        
        if (this.action == Action.ROOTING || this.action == Action.ATTACK) {
            return;
        }
        switch (context.phase) {
            case InputActionPhase.Started:
                // Recorded on each press, so a session started with the mouse aims at the cursor
                // for its whole duration.
                usingMouse = context.control.device.description.deviceClass == "Mouse";
                this.action = Action.PLANTING;
                animator.SetFloat("Velocity", 0);
                plant_spot.SetActive(true);
                break;

            case InputActionPhase.Canceled:
                if (this.action != Action.PLANTING || this.plants.Length == 0)
                    return;
                plant_spot.SetActive(false);
                // Any Plant, Enemy, Tower or Borders collider within 0.2 units of the marker's
                // cell centre blocks planting; the action ends with no mana spent and no sound.
                var results = Physics2D.OverlapCircleAll(plant_spot.transform.position, .2f);
                foreach (Collider2D res in results) {
                    if (res.CompareTag("Plant") || res.CompareTag("Enemy") || res.CompareTag("Tower") || res.CompareTag("Borders")) {
                        this.action = Action.NONE;
                        return;
                    }
                }

                // Mana equal to the cost is enough; SetActive(true) makes the copy active even
                // when the prefab itself is stored inactive.
                if(cur_mana >= this.plants[cur_plant].cost)
                {
                    cur_mana -= this.plants[cur_plant].cost;
                    GameObject.Instantiate(this.plants[cur_plant].plant, plant_spot.transform.position, Quaternion.identity).SetActive(true);
                }
                else if(!UsingVoice)
                {
                    FMODUnity.RuntimeManager.PlayOneShot("event:/Voice/NoMana");
                    UsingVoice = true;
                    TimerToVoice = 1.0f;
                }

                this.action = Action.NONE;

                break;
        }
    }

    /// <summary>
    /// Cycles forward on press, wrapping from the last plant to the first, and updates the marker's
    /// look and the UI selection; allowed in every action except rooting, including mid-placement.
    /// </summary>
    public void OnSwitchRight(InputAction.CallbackContext context) {
        if (this.action == Action.ROOTING || context.phase != InputActionPhase.Started)
            return;

        cur_plant = (cur_plant + 1) % plants.Length;
        plant_spot.GetComponent<SpriteRenderer>().sprite = plants[cur_plant].plant.GetComponentInChildren<SpriteRenderer>().sprite;
        plant_spot.GetComponent<SpriteRenderer>().color = plants[cur_plant].plant.GetComponentInChildren<SpriteRenderer>().color;
        ui.SelectPlant(cur_plant);
    }

    public void OnSwitchLeft(InputAction.CallbackContext context) {
        if (this.action == Action.ROOTING || context.phase != InputActionPhase.Started)
            return;

        // Adding Length before subtracting keeps the value non-negative: with 3 plants, 0 goes to
        // (0 + 3 - 1) % 3 = 2.
        cur_plant = (cur_plant + plants.Length - 1) % plants.Length;
        plant_spot.GetComponent<SpriteRenderer>().sprite = plants[cur_plant].plant.GetComponentInChildren<SpriteRenderer>().sprite;
        plant_spot.GetComponent<SpriteRenderer>().color = plants[cur_plant].plant.GetComponentInChildren<SpriteRenderer>().color;
        ui.SelectPlant(cur_plant);
    }
    /// <summary>
    /// On press, drops the carried item reference; nothing in this class assigns carriedItem.
    /// </summary>
    public void OnPick(InputAction.CallbackContext context) {

        if (context.phase != InputActionPhase.Started)
            return;

        if (carriedItem != null) {
            carriedItem = null;
        }
    }

    /// <summary>
    /// The whole attack runs inside this call, so action is ATTACK only while it executes.
    /// </summary>
    public void OnAttack(InputAction.CallbackContext context) {
        
        if (context.phase != InputActionPhase.Started || this.action == Action.PLANTING || this.action == Action.ROOTING || atk_cooldown_cur > 0) {
            return;
        }

        // A refused attack leaves cooldown and mana untouched.
        if(cur_mana < atk_cost)
        {
            if(!UsingVoice)
            {
                FMODUnity.RuntimeManager.PlayOneShot("event:/Voice/NoMana");
                UsingVoice = true;
                TimerToVoice = 1.0f;
            }
            return;
        }

        animator.SetBool("Attack", true);
        FMODUnity.RuntimeManager.PlayOneShot("event:/Voice/Jaah");

        this.action = Action.ATTACK;
        atk_cooldown_cur = atk_cooldown;
        cur_mana -= atk_cost;

        // Centres on the cell one step along the direction last aimed while planting.
        Vector3 atkPosition = grid.GetCellCenterWorld(grid.WorldToCell(this.transform.position) + new Vector3Int(direction.x, direction.y, 0));

        // Radius is twice the cell width, 2 units for unit cells. Each Enemy-tagged collider must
        // carry both Enemy and TargetBase components on the same object.
        var results = Physics2D.OverlapCircleAll(atkPosition, grid.cellSize.x* 2);
        foreach (Collider2D res in results) {
            if (res.CompareTag("Enemy")) {
                res.GetComponent<Enemy>().SlowMovement(atk_slow_ratio, atk_slow_duration );
                res.GetComponent<TargetBase>().NotifySwing(atk_damage);
            }
        }
        this.action = Action.NONE;
    }

    /// <summary>
    /// Plays the footstep sound; private and parameterless, a form Unity animation events can call
    /// by name.
    /// </summary>
    void Footstep()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/Foley/Footstep");
    }

    private enum Action {
        ROOTING,
        PLANTING,
        ATTACK,
        NONE,
    }

    /// <summary>
    /// Serializable so the plant list can be edited in the Inspector; cost is compared with mana
    /// and subtracted from it.
    /// </summary>
    [System.Serializable]
    public struct Plant {
        public GameObject plant;
        public float cost;
    }


}
