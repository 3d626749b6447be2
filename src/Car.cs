using System;
using UnityEngine;
using doodleRace;

/// <summary>
/// A kinematic car: it turns its yaw toward the wanted direction, changes its speed by the
/// throttle and sets its Rigidbody's velocity along its heading. It also collects and fires action
/// boosters and counts its racer's crashes, hits and air time.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Car : Obstacle {

    /// <summary>
    /// Speed units (those of maxSpeed) per world unit per second: 7800..16000 gives about 20..40.
    /// </summary>
    private const float SPEED_SCALE = 400f;

    /// <summary>
    /// Speed units per second gained per unit of acceleration at full throttle: 15.5..60 reaches
    /// top speed in about 5..2.7 seconds.
    /// </summary>
    private const float ACCELERATION_SCALE = 100f;

    /// <summary>
    /// How fast SetMoveVectorSmooth eases toward the input, per second.
    /// </summary>
    private const float MOVE_SMOOTHING = 8f;

    private const float GRAVITY = 9.81f;

    [HideInInspector]
    public Transform _transform;

    [HideInInspector]
    public Rigidbody _rigidbody;

    public float maxSpeed = GlobalSettings.UPGRADE_MIN_SPEED;

    public float traction = GlobalSettings.UPGRADE_MIN_HANDLING;

    public float acceleration = GlobalSettings.UPGRADE_MIN_ACCELERATION;

    public float torqueAcceleration = GlobalSettings.CAR_MIN_TORQUE;

    public float robustness = GlobalSettings.UPGRADE_MIN_ROBUSTNESS;

    /// <summary>
    /// Max body slope angles (x, z).
    /// </summary>
    public Vector3 blank = GlobalSettings.CAR_MAX_SLOPE_ANGLES;

    public CarSlot carslot;

    /// <summary>
    /// The booster held, or null.
    /// </summary>
    public BoosterAction actionBooster;

    /// <summary>
    /// Raised with (booster, false) when a new booster is taken, (booster, true) when its count
    /// changed (to 0 too, so the count badge hides), then (null, false) when the last use is spent.
    /// </summary>
    public event Action<BoosterAction, bool> OnBoosterAction;

    /// <summary>
    /// The slot whose stats were last applied; a new carslot is applied on the next Update.
    /// </summary>
    private CarSlot _appliedSlot;

    /// <summary>
    /// x, z: wanted world direction; y: throttle -1..1.
    /// </summary>
    private Vector3 _moveVector;

    private float _speed;

    private float _nitroTime;

    private float _nitroPower = 1f;

    /// <summary>
    /// Height the car stood at before it last left the ground; it lands back there.
    /// </summary>
    private float _groundHeight;

    private void Awake() {
        _transform = transform;
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void Start() {
        ApplySlot();
        _groundHeight = _transform.position.y;
    }

    public void SetMoveVector(Vector3 moveVector) {
        _moveVector = moveVector;
    }

    public void SetMoveVectorSmooth(Vector3 moveVector) {
        _moveVector = Vector3.Lerp(_moveVector, moveVector, Mathf.Clamp01(Time.deltaTime * MOVE_SMOOTHING));
    }

    /// <summary>
    /// Current speed in maxSpeed's units; negative while reversing.
    /// </summary>
    public float GetSpeed() {
        return _speed;
    }

    public AI GetAI() {
        return GetComponent<AI>();
    }

    /// <summary>
    /// For duration seconds the throttle is full and both the acceleration and the top speed are
    /// multiplied by power; afterwards the car slows back to maxSpeed at its acceleration rate.
    /// </summary>
    public void Nitro(float power, float duration) {
        _nitroPower = power;
        _nitroTime = duration;
    }

    /// <summary>
    /// Uses the held booster once and raises the count update; when no use is left the booster is
    /// then dropped and null is raised.
    /// </summary>
    public void ActivateActionBooster() {
        BoosterAction booster = actionBooster;
        if(booster == null) {
            return;
        }

        booster.count--;
        if(booster.effect != null) {
            booster.effect(this);
        }

        RaiseBoosterAction(booster, true);
        if(booster.count <= 0) {
            actionBooster = null;
            RaiseBoosterAction(null, false);
        }
    }

    private void Update() {
        if(Time.deltaTime <= 0f) {
            return;
        }

        if(carslot != _appliedSlot) {
            ApplySlot();
        }

        float deltaTime = Time.deltaTime;
        CountAirTime(deltaTime);

        // A car with an AI waits at the start until the race puts that AI under control.
        AI ai = GetAI();
        if(ai == null || ai.isControlled) {
            Steer(deltaTime);
            Accelerate(deltaTime);
        } else {
            _speed = 0f;
        }

        if(_nitroTime > 0f) {
            _nitroTime -= deltaTime;
            if(_nitroTime <= 0f) {
                _nitroPower = 1f;
            }
        }

        Vector3 velocity = Heading() * (_speed / SPEED_SCALE);
        velocity.y = VerticalSpeed(deltaTime);
        _rigidbody.velocity = velocity;
    }

    /// <summary>
    /// Turns the yaw toward the wanted direction, by at most a rate (degrees per second) that
    /// grows with torqueAcceleration and traction: about 110 to 235.
    /// </summary>
    private void Steer(float deltaTime) {
        Vector3 wanted = new Vector3(_moveVector.x, 0f, _moveVector.z);
        if(wanted.sqrMagnitude < 1E-06f) {
            return;
        }

        float delta = Mathf.Repeat(Yaw(wanted) - Yaw(Heading()) + 180f, 360f) - 180f;
        float maxTurn = (torqueAcceleration * 0.2f + traction * 2f) * deltaTime;
        float turn = Mathf.Clamp(delta, -maxTurn, maxTurn);
        _transform.rotation = Quaternion.AngleAxis(turn, Vector3.up) * _transform.rotation;
    }

    /// <summary>
    /// Throttle changes the speed by acceleration; no throttle rolls it to a stop at the same rate.
    /// A partial forward throttle takes the speed toward that part of the top speed, coming down
    /// to it at the acceleration rate. The speed stays within -maxSpeed/4 and the top speed; above
    /// the top speed (after a nitro) it comes down at the acceleration rate.
    /// </summary>
    private void Accelerate(float deltaTime) {
        float throttle = Mathf.Clamp(_moveVector.y, -1f, 1f);
        float rate = acceleration * ACCELERATION_SCALE;
        float topSpeed = maxSpeed;
        if(_nitroTime > 0f) {
            throttle = 1f;
            rate *= _nitroPower;
            topSpeed *= _nitroPower;
        }

        float speed = _speed;
        if(Mathf.Approximately(throttle, 0f)) {
            speed = Mathf.MoveTowards(speed, 0f, rate * deltaTime);
        } else if(throttle > 0f && throttle < 1f) {
            float partSpeed = topSpeed * throttle;
            speed = speed > partSpeed ? Mathf.MoveTowards(speed, partSpeed, rate * deltaTime) : Mathf.Min(speed + rate * throttle * deltaTime, partSpeed);
        } else {
            speed += rate * throttle * deltaTime;
        }

        float upper = Mathf.Max(topSpeed, _speed - rate * deltaTime);
        _speed = Mathf.Clamp(speed, -maxSpeed / 4f, upper);
    }

    /// <summary>
    /// A car moving vertically (e.g. after a jump) falls back with gravity and lands at the height
    /// it left; a car at rest vertically keeps its height.
    /// </summary>
    private float VerticalSpeed(float deltaTime) {
        float verticalSpeed = _rigidbody.velocity.y;
        Vector3 position = _transform.position;

        if(verticalSpeed == 0f) {
            _groundHeight = position.y;
            return 0f;
        }

        verticalSpeed -= GRAVITY * deltaTime;
        if(verticalSpeed < 0f && position.y <= _groundHeight) {
            position.y = _groundHeight;
            _transform.position = position;
            return 0f;
        }

        return verticalSpeed;
    }

    /// <summary>
    /// The car is in the air while it moves vertically.
    /// </summary>
    private void CountAirTime(float deltaTime) {
        Racer racer = GetRacer();
        if(racer != null && Mathf.Abs(_rigidbody.velocity.y) > 0.1f) {
            racer.RacerAchievements.AirTime += deltaTime;
        }
    }

    /// <summary>
    /// The slot's stats as AICheatController.CalculateParametrs sets them, with coefficient 1.
    /// </summary>
    private void ApplySlot() {
        _appliedSlot = carslot;
        if(carslot == null) {
            return;
        }

        traction = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_HANDLING, GlobalSettings.UPGRADE_MAX_HANDLING, carslot.curHandling);
        acceleration = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_ACCELERATION, GlobalSettings.UPGRADE_MAX_ACCELERATION, carslot.curAcceleration);
        maxSpeed = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_SPEED, GlobalSettings.UPGRADE_MAX_SPEED, carslot.curSpeed);
        torqueAcceleration = Mathf.Lerp(GlobalSettings.CAR_MIN_TORQUE, GlobalSettings.CAR_MAX_TORQUE, carslot.curHandling);
        robustness = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_ROBUSTNESS, GlobalSettings.UPGRADE_MAX_ROBUSTNESS, carslot.curRobustness);
        blank.x = Mathf.Lerp(GlobalSettings.CAR_MAX_SLOPE_ANGLES.x, GlobalSettings.CAR_MIN_SLOPE_ANGLES.x, carslot.curHandling);
        blank.z = Mathf.Lerp(GlobalSettings.CAR_MAX_SLOPE_ANGLES.z, GlobalSettings.CAR_MIN_SLOPE_ANGLES.z, carslot.curHandling);
    }

    /// <summary>
    /// Hands the collision to each breakable part of the car, then counts it for the race: another
    /// car is a crash, a harmful obstacle a hit (target).
    /// </summary>
    private void OnCollisionEnter(Collision collision) {
        foreach(DestroybleCarElement element in GetComponentsInChildren<DestroybleCarElement>()) {
            element.Coll(collision);
        }

        Racer racer = GetRacer();
        if(racer == null || collision.collider == null) {
            return;
        }

        Obstacle other = FindObstacle(collision.collider.transform);
        if(other == null || other == this) {
            return;
        }

        if(other is Car) {
            racer.RacerAchievements.CrashCount++;
        } else if(other.active && !other.isPositive) {
            racer.RacerAchievements.HitCount++;
        }
    }

    /// <summary>
    /// A positive, active obstacle is a pickup: it gives a random booster, or one more use when the
    /// same kind is held (another kind held gains nothing), and is used up.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        Obstacle pickup = FindObstacle(other.transform);
        if(pickup == null || pickup is Car || !pickup.active || !pickup.isPositive) {
            return;
        }

        BoosterAction booster = ActionFactory.getRandomAction();
        if(booster == null) {
            return;
        }

        if(actionBooster == null) {
            actionBooster = booster;
            RaiseBoosterAction(actionBooster, false);
        } else if(actionBooster.name == booster.name) {
            actionBooster.count += booster.count;
            RaiseBoosterAction(actionBooster, true);
        }

        pickup.active = false;
        pickup.gameObject.SetActive(false);
    }

    private void RaiseBoosterAction(BoosterAction booster, bool isQuantityUpdate) {
        if(OnBoosterAction != null) {
            OnBoosterAction(booster, isQuantityUpdate);
        }
    }

    private Racer GetRacer() {
        AI ai = GetAI();
        return ai != null ? ai.racer : null;
    }

    /// <summary>
    /// The obstacle on the collider's object or the nearest one above it (a collider may sit on a
    /// child part).
    /// </summary>
    private static Obstacle FindObstacle(Transform hit) {
        for(Transform current = hit; current != null; current = current.parent) {
            Obstacle obstacle = current.GetComponent<Obstacle>();
            if(obstacle != null) {
                return obstacle;
            }
        }

        return null;
    }

    /// <summary>
    /// The car's forward flattened onto the ground plane.
    /// </summary>
    private Vector3 Heading() {
        Vector3 forward = _transform.forward;
        forward.y = 0f;
        if(forward.sqrMagnitude < 1E-06f) {
            return Vector3.forward;
        }

        return forward.normalized;
    }

    private static float Yaw(Vector3 direction) {
        return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
    }

}
