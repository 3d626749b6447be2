/*
 * Steers a racer along a looped waypoint path and tracks its progress, checkpoints and direction
 * on that path. Update runs on every second frame while isControlled is set. For an AI car it
 * passes the result of NavigateTowardsWaypoint to the Car as a move vector; for the player it
 * calls the same method only to keep progress up to date. NavigateTowardsWaypoint projects the car
 * onto the path segments named by several waypoint indices, moves those indices forward as
 * waypoints are reached and raises the checkpoint and wrong-way events. It then builds a steering
 * direction, which Avoid bends around nearby obstacles. The private tuning fields are set only in
 * SetAiDifficalt, so they stay zero until it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AI : MonoBehaviour {

    /// <summary>
    /// Raised with this AI whenever currentPathWaypoint moves onto a new checkpoint, and by
    /// SetWaypointIndex for any index other than 0.
    /// </summary>
    public Action<AI> OnCheckPoint;

    /// <summary>
    /// Raised for AI cars when _helpTimer reaches _helpTime without a waypoint being reached;
    /// Update then snaps the car and look-ahead indices back onto the progress index.
    /// </summary>
    public Action OnHelpMe;

    /// <summary>
    /// Seconds added on processed frames only, so with the every-second-frame gate it reaches
    /// _helpTime after roughly twice that much real time. Reaching a waypoint or calling
    /// SetWaypointIndex resets it to 0.
    /// </summary>
    private float _helpTimer = 0f;

    private float _helpTime = 4f;

    /// <summary>
    /// Interpolation factor for SetAiDifficalt; Mathf.Lerp clamps it, so values below 0 or above 1
    /// give the min or max tuning.
    /// </summary>
    public float difficult;

    public bool IsUseBasePath = true;

    /// <summary>
    /// Overwritten in Avoid for each neighbour, depending on whether it is a car, a negative
    /// obstacle or a positive one.
    /// </summary>
    private float _avoidDistance;

    /// <summary>
    /// Look-ahead segment end; each NavigateTowardsWaypoint call leaves it one waypoint past
    /// currentPathAIWaypoint.
    /// </summary>
    public int currentAIWaypoint;

    public int tempCurrentPathWaypoint;

    /// <summary>
    /// Last checkpoint reached, which the lap distance methods measure from. It only moves forward,
    /// except when currentPathAIWaypoint wraps to 0.
    /// </summary>
    public int currentPathWaypoint;

    /// <summary>
    /// Segment end used for wrong-way checks; unlike the other indices it can also step backwards.
    /// </summary>
    public int wrongWayWaypoint;

    public int currentCarWaypoint;

    /// <summary>
    /// Segment end that the car's real position is projected onto; it advances when the car gets
    /// within 1.1 units of it.
    /// </summary>
    public int currentPathAIWaypoint;

    private float temDist;

    private Vector3 relativeAIWaypointPosition;

    private Vector3 relativeCarPosition;

    private Vector3 relativePathWaypointPosition;

    private Vector3 curentAIWaypointPosition;

    private Vector3 curentPathWaypointPosition;

    private Vector3 relativePathAIWaypointPosition;

    private Vector3 relativeCarPositionWrongWay;

    /// <summary>
    /// Taken from the same GameObject in Awake; every navigation step reads its transform and
    /// rigidbody.
    /// </summary>
    private Car car;

    public TrackPath path;

    public Racer racer;

    /// <summary>
    /// Predicted position: the current position pushed along the velocity, scaled by fixedDeltaTime
    /// and _aiPathFollowPower.
    /// </summary>
    private Vector3 carPosition;

    private float _wpos;

    private float _wposPath;

    private float _rotatePowerABS;

    public bool isPlayer;

    public bool isControlled = false;

    /// <summary>
    /// Objects that Avoid checks; null entries are removed from it as they are found.
    /// </summary>
    public List<Obstacle> neighbors;

    /// <summary>
    /// This car's own Obstacle, skipped in Avoid; its radius is added to each neighbour's radius
    /// for the overlap test.
    /// </summary>
    private Obstacle curObstacle;

    private Vector3 _moveVector;

    private float distAINext;

    private float distAIPre;

    private float distPathNext;

    private float distPathPre;
    private float distPathAINext;

    private float distPathAIPre;

    private float distCarNext;

    private float distCarPre;

    private float distWrongWayNext;

    private float distWrongWayPre;

    private float curFollowDist;

    private Vector3 _dirMoveVector;

    private Vector3 _wantedDirMoveVector;

    private Vector3 _pathSide;

    private float correctTime = 0;

    private bool block = false;

    public event EventHandler<EventArgs> OnWrongWay;

    public event EventHandler<EventArgs> OnRightWay;

    private bool _wrongWay;

    private int _lastWrongWayWaypoint;

    /// <summary>
    /// Turn-amount threshold in 0..1, compared in NavigateTowardsWaypoint to decide when throttle
    /// is cut.
    /// </summary>
    private float _aiDashingDriver;

    private float _aiPathFollowDistance;
    private float _aiPathFollowMinDistance;
    private float _aiPathFollowMaxDistance;
    private float _aiPathFollowPower;

    private float _aiAvoidCarsDistance;

    private float _aiAvoidObstaclePower;

    private float _aiAvoidObstacleDistance;

    private float _aiArriveObstaclePower;

    private float _aiArriveObstacleDistance;

    /// <summary>
    /// Frame counter used by Update to process only even counts.
    /// </summary>
    private int _counter;

    private Vector3 carPathPos;

    /// <summary>
    /// On the first call this only builds the path and leaves all waypoint indices untouched. On
    /// later calls it reloads the waypoints and resyncs the indices to the given waypoint, or to
    /// index 0 if none is given.
    /// </summary>
    public void SetPath(List<Waypoint> waypointsList, Waypoint waypoint = null) {
        if(path == null) {
            path = new TrackPath();
            path.SetWaypoints(waypointsList);
            return;
        }

        path.SetWaypoints(waypointsList);
        int wpIndex = 0;
        if(waypoint == null) {
            waypoint = path.waypoints[0];
        } else {
            wpIndex = path.waypoints.FindIndex(wp => wp == waypoint);
        }

        SetWaypointIndex(wpIndex);
    }

    /// <summary>
    /// Moves every progress index to one waypoint and sets the racer's checkpoint number one below
    /// it, so index 3 gives checkPointNum 2 and index 0 gives -1.
    /// </summary>
    public void SetWaypointIndex(int index) {
        currentPathWaypoint = index;
        wrongWayWaypoint = index;
        currentCarWaypoint = index;
        racer.checkPointNum = index - 1;
        currentPathAIWaypoint = index;

        if(OnCheckPoint != null && index != 0) {
            OnCheckPoint(this);
        }

        _helpTimer = 0f;
    }

    /// <summary>
    /// Each tuning value is interpolated between its GlobalSettings min and max by the difficulty.
    /// For example, 0.5 gives the midpoint of each range. The arrive power starts from a fixed 0.4
    /// instead of a settings minimum, and the dashing threshold does not depend on difficulty.
    /// </summary>
    public void SetAiDifficalt(float val) {
        difficult = val;
        _aiDashingDriver = GlobalSettings.AI_DASHING_DRIVER_01;
        _aiPathFollowMinDistance = Mathf.Lerp(GlobalSettings.AI_MIN_PATH_FOLLOW_MIN_DISTANCE, GlobalSettings.AI_MAX_PATH_FOLLOW_MIN_DISTANCE, difficult);
        _aiPathFollowMaxDistance = Mathf.Lerp(GlobalSettings.AI_MIN_PATH_FOLLOW_MAX_DISTANCE, GlobalSettings.AI_MAX_PATH_FOLLOW_MAX_DISTANCE, difficult);
        _aiPathFollowPower = Mathf.Lerp(GlobalSettings.AI_MIN_PATH_FOLLOW_POWER, GlobalSettings.AI_MAX_PATH_FOLLOW_POWER, difficult);
        _aiAvoidCarsDistance = Mathf.Lerp(GlobalSettings.AI_MIN_AVOID_CARS_DISTANCE, GlobalSettings.AI_MAX_AVOID_CARS_DISTANCE, difficult);
        _aiAvoidObstacleDistance = Mathf.Lerp(GlobalSettings.AI_MIN_AVOID_OBSTACLE_DISTANCE, GlobalSettings.AI_MAX_AVOID_OBSTACLE_DISTANCE, difficult);
        _aiAvoidObstaclePower = Mathf.Lerp(GlobalSettings.AI_MIN_AVOID_OBSTACLE_POWER, GlobalSettings.AI_MAX_AVOID_OBSTACLE_POWER, difficult);
        _aiArriveObstacleDistance = Mathf.Lerp(GlobalSettings.AI_MIN_ARRIVE_OBSTACLE_DISTANCE, GlobalSettings.AI_MAX_ARRIVE_OBSTACLE_DISTANCE, difficult);
        _aiArriveObstaclePower = Mathf.Lerp(0.4f, GlobalSettings.AI_MAX_ARRIVE_OBSTACLE_POWER, difficult);
    }

    /// <summary>
    /// True only when both angles are under 10 degrees. The first angle is between the look-ahead
    /// point as seen from the predicted position and the direction of the current checkpoint
    /// segment. The second is between the car's facing and the look-ahead point.
    /// </summary>
    public bool CanUseNitro {
        get {
            float angleVelocity = Vector3.Angle(relativeAIWaypointPosition - carPosition,
                path.WaypointPosition(currentPathWaypoint) - path.WaypointPosition(
                path.PreWaypoint(currentPathWaypoint)));
            float angleRotation = Vector3.Angle(relativeAIWaypointPosition - car._transform.position, car._transform.forward);

            if(angleRotation < 10f && angleVelocity < 10f) {
                return true;
            } else {
                return false;
            }
        }
    }

    private void Awake() {
        car = GetComponent<Car>();
        curObstacle = GetComponent<Obstacle>();
    }

    private void Start() {}

    /// <summary>
    /// Skips paused frames (deltaTime 0) and any frame where this AI is not in control.
    /// </summary>
    private void Update() {
        if(Time.deltaTime == 0f || isControlled == false) {
            return;
        }

        // Only even counts pass, so navigation runs on every second frame.
        _counter++;
        if(_counter % 2 != 0) {
            return;
        }

        if(isPlayer == false) {
            _helpTimer += Time.deltaTime;
            car.SetMoveVector(NavigateTowardsWaypoint());

            if(_helpTimer >= _helpTime) {
                if(OnHelpMe != null) {
                    OnHelpMe();
                }

                currentCarWaypoint = currentPathAIWaypoint;
                currentAIWaypoint = currentPathAIWaypoint;

                // Setting the timer to -_helpTime instead of 0 means a second call for help needs
                // twice _helpTime to build up, unless a waypoint is reached first.
                _helpTimer = -_helpTime;
            }
        } else {
            // The player drives by input, so the vector is discarded; the call only updates
            // progress, checkpoints and wrong-way state.
            NavigateTowardsWaypoint();
        }
    }

    public Car GetCar() {
        return car;
    }

    public int CurentWaypoint {
        get {
            return currentAIWaypoint;
        }
    }

    /// <summary>
    /// With a lap length of 500 and the start waypoint 20 units away, the result is 520 before the
    /// first waypoint is reached.
    /// </summary>
    public float DistToEndLap() {
        float distance = 0;
        // Before the start waypoint is first reached, the whole lap length plus the distance to it
        // is left.
        if(currentPathWaypoint == 0 && currentPathAIWaypoint == 0) {
            distance = path.GetLenghtPath() + Vector3.Distance(transform.position, path.waypoints[0].transform.position);
        } else {
            // distPathNext comes from the last NavigateTowardsWaypoint call, so the result is as
            // fresh as the last processed frame.
            distance = path.DistanceToEnd(currentPathWaypoint) - distPathNext;
        }

        return distance;
    }

    /// <summary>
    /// Same measure as DistToEndLap, but from the lap start, again less the distance left to the
    /// next checkpoint.
    /// </summary>
    public float DistToStartLap() {
        return path.DistanceToStart(currentPathWaypoint) - distPathNext;
    }

    /// <summary>
    /// Turns the desired direction by a fixed angle for each neighbour that lies ahead inside a
    /// corridor as wide as the two radii combined and as long as the avoid distance. Each turn is
    /// applied to the result of the one before.
    /// </summary>
    public Vector3 Avoid(Vector3 dirMoveVector) {
        if(neighbors == null) {
            return dirMoveVector;
        }

        for(int i = 0; i < neighbors.Count; i++) {
            Obstacle obj = neighbors[i];

            // Objects that still exist but are this car or inactive are skipped; only destroyed
            // ones fall through to removal.
            if(obj != null && (obj == curObstacle || obj.active == false)) {
                continue;
            }


            // объекть не существует - удаляем
            if(obj == null) {
                // i-- keeps the loop from skipping the element that moves into the removed slot.
                neighbors.RemoveAt(i--);
            } else {
                // направление и дистанция до объекта
                Vector3 heading = transform.forward;
                var objectPosition = obj.GetPosition;
                Vector3 targetLocation = objectPosition - transform.position;

                // в зависимосте об объекта определяем расстояние обхода
                if(obj is Car) {
                    // Cars, negative obstacles and positive obstacles each get their own look-out
                    // range from the difficulty tuning.
                    _avoidDistance = _aiAvoidCarsDistance;
                } else {
                    if(obj.isPositive == false) {
                        _avoidDistance = _aiAvoidObstacleDistance;
                    } else {
                        _avoidDistance = _aiArriveObstacleDistance;
                    }
                }

                // слишко далеко
                if(targetLocation.magnitude - obj.GetRadius > _avoidDistance) {
                    // Distance is measured to the object's edge, so a radius-3 object whose centre
                    // is 12 away counts as within an avoid distance of 10.
                    continue;
                }

                // проецируем
                float dp = Vector3.Dot(targetLocation, heading);
                // Only objects in front of the car (positive projection on its forward axis) are
                // considered.
                if(dp > 0) {
                    Vector3 nHeadingVector = heading * _avoidDistance;
                    Vector3 projVector = Vector3.Project(targetLocation, nHeadingVector);

                    // dist01 is the sideways gap from the forward line, dist02 how far ahead the
                    // object is, and dist03 equals _avoidDistance because forward is a unit
                    // vector.
                    float dist01 = (projVector - targetLocation).magnitude;
                    float dist02 = projVector.magnitude;
                    float dist03 = nHeadingVector.magnitude;

                    if(dist01 < obj.GetRadius + curObstacle.GetRadius && dist02 < dist03) {
                        Debug.DrawLine(transform.position + Vector3.up, objectPosition + Vector3.up, Color.magenta);

                        // Only the sign of the local x is used; Unity's Mathf.Sign returns 1 for
                        // 0, so an object dead ahead counts as being on the positive side.
                        Vector3 relativePoint = transform.InverseTransformPoint(objectPosition).normalized;

                        if(obj.isPositive == false) {
                            // Negative obstacles turn the vector by _aiAvoidObstaclePower radians,
                            // with its sign taken from the opposite of the object's local side.
                            float sinSwerve = Mathf.Sin(_aiAvoidObstaclePower * Mathf.Sign(-relativePoint.x));
                            float cosSwerve = Mathf.Cos(_aiAvoidObstaclePower * Mathf.Sign(-relativePoint.x));

                            dirMoveVector.x = cosSwerve * dirMoveVector.x + sinSwerve * dirMoveVector.z;
                            dirMoveVector.z = cosSwerve * dirMoveVector.z - sinSwerve * dirMoveVector.x;
                        } else {
                            // Positive objects use the arrive power and the sign of the object's
                            // own side, the reverse of the branch above.
                            float sinSwerve = Mathf.Sin(_aiArriveObstaclePower * Mathf.Sign(relativePoint.x));
                            float cosSwerve = Mathf.Cos(_aiArriveObstaclePower * Mathf.Sign(relativePoint.x));

                            dirMoveVector.x = cosSwerve * dirMoveVector.x + sinSwerve * dirMoveVector.z;
                            dirMoveVector.z = cosSwerve * dirMoveVector.z - sinSwerve * dirMoveVector.x;
                        }

                    }
                }
            }
        }
        return dirMoveVector;
    }

    public Vector3 NavigateTowardsWaypoint() {
        // Looks ahead along the velocity so steering reacts to where the car is about to be,
        // further for higher path-follow power.
        carPosition = car._transform.position + car._rigidbody.velocity * Time.fixedDeltaTime * _aiPathFollowPower;

        _moveVector.z = 1f;

        // расчет дистанции на которую предугадываем
        curFollowDist = Mathf.Lerp(_aiPathFollowMinDistance, _aiPathFollowMaxDistance,
            Mathf.Clamp(car.GetSpeed(), 0f, car.maxSpeed) / 8000f);
        // The lines above set the follow distance from speed, so speed 4000 gives the midpoint
        // when maxSpeed is at least 4000. This line pulls it back toward the minimum by how far
        // the prediction is from last call's path projection; at 8 or more units apart it becomes
        // the minimum.
        curFollowDist = Mathf.Clamp(Mathf.Lerp(curFollowDist, _aiPathFollowMinDistance, Mathf.Clamp(Vector3.Distance(relativeCarPosition, carPosition), 0f, 8f) / 8f), _aiPathFollowMinDistance, _aiPathFollowMaxDistance);
        Vector3 lastPosition = car._transform.position;
        // The real position is flattened to the waypoint's height so slopes do not skew the
        // projection onto the segment.
        lastPosition.y = path.WaypointPosition(currentPathAIWaypoint).y;
        // проецирование к пути
        relativePathWaypointPosition =
            VectorsUtils.ProjectPointLine(lastPosition, path.WaypointPosition(path.PreWaypoint(currentPathAIWaypoint)),
            path.WaypointPosition(currentPathAIWaypoint));


        // проецировать государственного предварительного просмотра пути
        relativePathAIWaypointPosition = VectorsUtils.ProjectPointLine(carPosition,
            path.WaypointPosition(path.PreWaypoint(currentAIWaypoint)),
            path.WaypointPosition(currentAIWaypoint));

        // проецировать позиция машины
        relativeCarPosition = VectorsUtils.ProjectPointLine(carPosition,
            path.WaypointPosition(path.PreWaypoint(currentCarWaypoint)), path.WaypointPosition(currentCarWaypoint));

        // Same flattening for the wrong-way projection, using that segment's own waypoint height.
        Vector3 relativePosition = car._transform.position;
        relativePosition.y = path.WaypointPosition(wrongWayWaypoint).y;
        // проецировать позиция машины неправильный способ
        relativeCarPositionWrongWay = VectorsUtils.ProjectPointLine(relativePosition,
            path.WaypointPosition(path.PreWaypoint(wrongWayWaypoint)), path.WaypointPosition(wrongWayWaypoint));

        // смещение в точку упреждения пути
        currentAIWaypoint = currentPathAIWaypoint;
        // The look-ahead projection above used the previous call's currentAIWaypoint; here it is
        // reset, and temDist is how much of the current segment is left past the predicted
        // position.
        temDist = Vector3.Distance(relativePathAIWaypointPosition, path.WaypointPosition(currentAIWaypoint));
        // The look-ahead point lies on the following segment at |curFollowDist - temDist|; a
        // follow distance of 15 with 5 left gives 10.
        currentAIWaypoint = path.NextWaypoint(currentAIWaypoint);

        // точка упреждения пути
        relativeAIWaypointPosition = VectorsUtils.MiddlePositionBeetwenTwoPoint(
            Mathf.Abs(curFollowDist - Mathf.Abs(temDist)), path.WaypointPosition(currentAIWaypoint),
            path.WaypointPosition(path.NextWaypoint(currentAIWaypoint)));


        // определяем какой упреждающая точка
        _pathSide = Vector3.Cross(carPosition - relativeCarPosition, relativeCarPosition - relativePathAIWaypointPosition);


        // направляющий вектор между позиция машины и упредающая точка пути
        _dirMoveVector = relativeAIWaypointPosition - car._transform.position;

        // Adds a pull back toward the predicted position's path projection, opposite to its
        // sideways offset, scaled by follow power and 0.1.
        _dirMoveVector += relativeCarPosition - (carPosition - relativeCarPosition) * _aiPathFollowPower * 0.1f - car._transform.position;


        Debug.DrawLine(car._transform.position, relativePathWaypointPosition, Color.blue);
        Debug.DrawLine(car._transform.position, relativeCarPositionWrongWay, Color.red);


        // определяем где автомобиль на пути правильный ли
        distPathNext = Vector3.Distance(relativePathWaypointPosition, path.WaypointPosition(currentPathWaypoint));
        distPathPre = Vector3.Distance(relativePathWaypointPosition, path.WaypointPosition(path.PreWaypoint(currentPathWaypoint)));

        // Progress and car indices advance once their projection comes within 1.1 units of the
        // segment end.
        distPathAINext = Vector3.Distance(relativePathWaypointPosition, path.WaypointPosition(currentPathAIWaypoint));
        distPathAIPre = Vector3.Distance(relativePathWaypointPosition, path.WaypointPosition(path.PreWaypoint(currentPathAIWaypoint)));

        distCarNext = Vector3.Distance(relativeCarPosition, path.WaypointPosition(currentCarWaypoint));
        distCarPre = Vector3.Distance(relativeCarPosition, path.WaypointPosition(path.PreWaypoint(currentCarWaypoint)));

        distWrongWayNext = Vector3.Distance(relativeCarPositionWrongWay, path.WaypointPosition(wrongWayWaypoint));
        distWrongWayPre = Vector3.Distance(relativeCarPositionWrongWay, path.WaypointPosition(path.PreWaypoint(wrongWayWaypoint)));

        // определяем направление и позиция машины относительно пути
        if(distWrongWayNext < 1.1f) {
            // The wrong-way index moves forward or back, whichever end of its segment the car
            // reaches, so it can follow a car that drives backwards.
            wrongWayWaypoint = path.NextWaypoint(wrongWayWaypoint);
        } else if(distWrongWayPre < 1.1f) {
            wrongWayWaypoint = path.PreWaypoint(wrongWayWaypoint);
        }

        carPathPos = new Vector3(car._transform.position.x, relativeCarPositionWrongWay.y, car._transform.position.z);
        // Horizontal distance from the car to its projection on the wrong-way segment; 10 units
        // separates off-track from on-track.
        var distToTrack = Vector3.Distance(carPathPos, relativeCarPositionWrongWay);
        bool isWrongWay = false;
        // A dot product below -0.3 means the car faces more than about 107 degrees away from the
        // reference direction. Off track, the reference is the direction back to the path.
        if(distToTrack >= 10f && Vector3.Dot(car._transform.forward, (relativeCarPositionWrongWay - carPathPos).normalized) < -0.3f) {
            isWrongWay = true;
        } else if(distToTrack <= 10f && wrongWayWaypoint < currentPathWaypoint &&
            Vector3.Dot(car._transform.forward, (relativeCarPositionWrongWay - carPathPos).normalized) < -0.3f) {
            // On track but behind the last checkpoint, facing away from the path projection also
            // counts as wrong way.
            isWrongWay = true;
        } else if(distToTrack <= 10f && Vector3.Dot(car._transform.forward, (path.WaypointPosition(wrongWayWaypoint) - path.WaypointPosition(
            path.PreWaypoint(wrongWayWaypoint))).normalized) < -0.3f) {
            // On track, facing against the segment's waypoint order counts as wrong way.
            isWrongWay = true;
        }

        // One of the two events fires on every processed call, so listeners receive repeated
        // notifications, not only changes.
        if(isWrongWay) {
            if(OnWrongWay != null) {
                OnWrongWay(this, EventArgs.Empty);
            }
        } else {
            if(OnRightWay != null) {
                OnRightWay(this, EventArgs.Empty);
            }
        }

        if(distCarNext < 1.1f) {
            currentCarWaypoint = path.NextWaypoint(currentCarWaypoint);
        }

        if(distPathAINext < 1.1f) {
            // The checkpoint moves only forward; index 0 is allowed so the wrap at the lap start
            // still counts as a checkpoint.
            if(currentPathWaypoint < currentPathAIWaypoint || currentPathAIWaypoint == 0) {
                currentPathWaypoint = currentPathAIWaypoint;
                if(OnCheckPoint != null) {
                    OnCheckPoint(this);
                }
            }

            currentPathAIWaypoint = path.NextWaypoint(currentPathAIWaypoint);
            // Reaching a waypoint proves progress, so the help countdown restarts.
            _helpTimer = 0f;
        }

        // если машина игрока
        if(isPlayer) {
            // расчитываем оптимальный вектор
            Vector3 carPos = new Vector3(car.GetPosition.x, path.WaypointPosition(currentAIWaypoint).y, car.GetPosition.z);

            // If the player is closer to the look-ahead waypoint than to its own path projection,
            // it has cut ahead, so every index is resynced as SetWaypointIndex does.
            if(Vector3.Distance(carPos, path.WaypointPosition(currentAIWaypoint)) <
                Vector3.Distance(carPos, relativePathWaypointPosition)) {

                if(currentPathWaypoint < currentPathAIWaypoint || currentPathAIWaypoint == 0) {
                    currentPathWaypoint = currentPathAIWaypoint;
                } else {
                    currentPathAIWaypoint = path.NextWaypoint(currentPathAIWaypoint);
                }

                currentPathWaypoint = currentPathAIWaypoint;
                wrongWayWaypoint = currentPathAIWaypoint;
                currentCarWaypoint = currentPathAIWaypoint;
                racer.checkPointNum = currentPathAIWaypoint - 1;
                if(OnCheckPoint != null) {
                    OnCheckPoint(this);
                }

                _helpTimer = 0f;
            }
        }

        // Обьезд.
        _dirMoveVector = Avoid(_dirMoveVector);

        // расчитываем необходимый вектор
        _dirMoveVector = _dirMoveVector.normalized;

        // вычисляем угол между вектором машины и вектором оптимального пути
        _wantedDirMoveVector = Vector3.Lerp(_wantedDirMoveVector, _dirMoveVector, Time.deltaTime * 6f);
        // Turn amount in 0..1: 90 degrees between facing and the smoothed direction gives 0.5. The
        // smoothing above moves 6*deltaTime of the way each call, about 0.1 at 60 fps.
        _rotatePowerABS = Vector3.Angle(car._transform.forward, _wantedDirMoveVector) / 180f;
        // Above the dashing threshold, throttle drops to 1 minus the turn amount, so a 0.5 turn
        // gives throttle 0.5.
        if(_rotatePowerABS > _aiDashingDriver) {
            return new Vector3(_wantedDirMoveVector.x, Mathf.Clamp(_moveVector.z - _rotatePowerABS, 0f, 1f), _wantedDirMoveVector.z);
        } else {
            // The returned vector carries steering in x and z and throttle in y.
            return new Vector3(_wantedDirMoveVector.x, _moveVector.z, _wantedDirMoveVector.z);
        }
    }

    private void OnDrawGizmosSelected() {
        if(path == null || path.waypoints.Count < 2) {
            return;
        }

        // Draws each segment 2 units above the waypoints; no line closes the loop from the last
        // waypoint back to the first.
        for(int i = 1; i < path.waypoints.Count; i++) {
            Gizmos.DrawLine(path.waypoints[i - 1].transform.position + Vector3.up * 2f,
                path.waypoints[i].transform.position + Vector3.up * 2f);
        }
    }

}
