/*
 * Periodically rescales the driving stats of every non-player racer's car from how far that racer
 * is ahead of or behind the player. Start needs a RaceManager on the same GameObject and takes the
 * race length from one lap's path times the lap count. Update counts non-paused frames and acts
 * only when the counter reaches 239, then restarts it at 1, so runs are 238 counted frames apart.
 * For each AI racer, CalcCoefficient turns the distance gap into a multiplier, and
 * CalculateParametrs first rebuilds the stats from the car's upgrade levels and then multiplies
 * them. The gap is kept in a field that CalculateParametrs writes to the stats display, so the two
 * calls must keep this order.
 */
using UnityEngine;

public class AICheatController : MonoBehaviour {

    private RaceManager _raceManager;

    private float _curTime;
    private int _counter;
    private float _raceLenght;
    /// <summary>
    /// Last clamped distance gap, written by CalcCoefficient and shown by CalculateParametrs.
    /// </summary>
    private float dist;

    void Start() {
        _raceManager = GetComponent<RaceManager>();

        // получаем длину прохода
        TrackPath path = new TrackPath();
        path.SetWaypoints(_raceManager.GraphPath.GetLapPath(false, true));
        _raceLenght = path.GetLenghtPath() * _raceManager.LapsCount();
    }

    void Update() {
        if(Time.deltaTime == 0f) {
            return;
        }

        _counter++;

        Stats.setValue("_counter", _counter, Color.yellow);

        if(_counter != 239) {
            return;
        }
        _counter = 1;

        // если головной уже финишировал - выходим
        if(_raceManager.playerRacer.finished) {
            // Once the player has finished, the stats stay at their last values.
            return;
        }

        // расчитываем попр коэфффициент ИИ бота
        foreach(Racer AIRacer in _raceManager.racers) {
            // пропускаем головного
            if(_raceManager.playerRacer == AIRacer) {
                continue;
            }

            CalculateParametrs(AIRacer.ai.GetCar(), CalcCoefficient(AIRacer));
        }
    }

    private float CalcCoefficient(Racer AIRacer) {
        // разница дистанций между гонщиками
        float playerV = (_raceLenght - _raceManager.GetDistToEndRace(_raceManager.playerRacer)) / _raceLenght;
        float AIV = (_raceLenght - _raceManager.GetDistToEndRace(AIRacer)) / _raceLenght;

        Vector3 raw = ShareData.curSeason.aiCheatFactor;
        // The gap equals the AI's remaining distance minus the player's, so it is positive when
        // the AI is behind, clamped to ±raw.x.
        dist = Mathf.Clamp(playerV * _raceLenght - AIV * _raceLenght, -raw.x, raw.x);

        // Maps the gap linearly from -raw.x..raw.x onto raw.y..raw.z. With raw (100, 0.9, 1.1) and
        // a gap of 50: 150/200 = 0.75, and 0.75*0.2+0.9 = 1.05, which is then scaled by the
        // racer's difficulty.
        float a = (dist + raw.x) / (raw.x * 2) * (raw.z - raw.y) + raw.y;

        return a * AIRacer.difficult;
    }

    private void CalculateParametrs(Car car, float coefficient) {
        Stats.setValue(car.name + " dist / coef", dist.ToString("0.00") + " / " + coefficient.ToString("0.00"));

        // ограничиваем базовые параметры машиеы
        car.traction = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_HANDLING, GlobalSettings.UPGRADE_MAX_HANDLING, car.carslot.curHandling);
        // Stats are rebuilt from the upgrade levels on each run, so the multipliers below never
        // build on each other.
        car.acceleration = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_ACCELERATION, GlobalSettings.UPGRADE_MAX_ACCELERATION, car.carslot.curAcceleration);
        car.maxSpeed = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_SPEED, GlobalSettings.UPGRADE_MAX_SPEED, car.carslot.curSpeed);
        car.torqueAcceleration = Mathf.Lerp(GlobalSettings.CAR_MIN_TORQUE, GlobalSettings.CAR_MAX_TORQUE, car.carslot.curHandling);
        car.robustness = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_ROBUSTNESS, GlobalSettings.UPGRADE_MAX_ROBUSTNESS, car.carslot.curRobustness);
        car.blank.x = Mathf.Lerp(GlobalSettings.CAR_MAX_SLOPE_ANGLES.x, GlobalSettings.CAR_MIN_SLOPE_ANGLES.x, car.carslot.curHandling);
        car.blank.z = Mathf.Lerp(GlobalSettings.CAR_MAX_SLOPE_ANGLES.z, GlobalSettings.CAR_MIN_SLOPE_ANGLES.z, car.carslot.curHandling);

        // Traction gets an extra 1.225 factor; the slope values in blank are not scaled.
        car.traction *= coefficient * 1.225f;
        car.acceleration *= coefficient;
        car.maxSpeed *= coefficient;
        car.torqueAcceleration *= coefficient;
        car.robustness *= coefficient;
    }

}
