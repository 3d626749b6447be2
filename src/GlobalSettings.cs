/*
 * Static tuning table for the game: file locations for car data and the save, plus constants
 * grouped by region for cars, boosters, upgrades, skidmarks, shadows, AI and camera. Most values
 * are const and are compiled into the code that reads them. The file paths and the two slope
 * vectors are mutable statics. BOOSTER_FORCE is static readonly because a Vector3 cannot be const.
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour
{
    #region ASSET
    /// <summary>
    /// A relative path into the project's Assets/Resources folder, resolved against the process
    /// working directory.
    /// </summary>
    public static string File_cars = ".//Assets//Resources//cars.bytes";
    /// <summary>
    /// Computed when the class is first initialized; GameSaver and Garage read and write the save
    /// at this path.
    /// </summary>
    public static string File_save = Application.persistentDataPath + "//data";
    public const float SCREEN_OPTIMAL_HEIGHT = 1200f;

    /// <summary>
    /// The same name as the cars.bytes file above, without its folder or extension.
    /// </summary>
    public const string Asset_cars = "cars";

    #endregion


    #region CAR SETTINGS
    public const float CAR_MAX_WEIGHT = 55f;
    public const float CAR_WHEELS_ANGLE = 35f;

    public const float CAR_MIN_TORQUE = 350f;
    public const float CAR_MAX_TORQUE = 650f;

    public const float CAR_NITRO_TIME = 1.75f;
    public const float CAR_NITRO_POWER = 3.5f;

    public const int CAR_REPAIR_COUNT = 7;

    public const float CAR_MIN_DAMAGE_POWER = 1.75f; //соударения
    public const float CAR_MAX_DAMAGE_POWER = 25f; //продольные удары
    #endregion


    #region BOOSTER SETTINGS
    public const float BOOSTER_ACTION_CHARGE = 10f;
    public const float BOOSTER_USE_DELAY = 1f;

    /// <summary>
    /// Evaluates to (0, 225, 0), pointing straight up.
    /// </summary>
    public static readonly Vector3 BOOSTER_FORCE = Vector3.up * 225f;

    public const float BOOSTER_ELECTRIC_RAY_ACTION = 12.5f;

    public const float BOOSTER_EMP_DISTANCE = 11.5f;

    public const float BOOSTER_SHIELD_ACTION = 15f;
    #endregion


    #region CAR SPEED REGENERATION SPEED
    public const float CAR_SPEED_REGENERATION_SPEED = 0.275f;
    #endregion


    #region UPGRADE RANGE
    /// <summary>Глобальные значения диапазонов модернизации автомобилей</summary>
    public const float UPGRADE_MIN_HANDLING = 19.75f;
    /// <summary>
    /// For all four upgraded stats the MIN value lies below the MAX; speed, for example, spans 7800
    /// to 16000, a range of 8200.
    /// </summary>
    public const float UPGRADE_MAX_HANDLING = 52.5f;

    public const float UPGRADE_MIN_ACCELERATION = 15.5f;
    public const float UPGRADE_MAX_ACCELERATION = 60f;

    public const float UPGRADE_MIN_SPEED = 7800f;
    public const float UPGRADE_MAX_SPEED = 16000f;

    public const float UPGRADE_MIN_ROBUSTNESS = 0.05f;
    public const float UPGRADE_MAX_ROBUSTNESS = 1f;
    #endregion


    #region SKIDMARKS
    public const int SKIDMARKS_MAX_MARKS = 512;
    public const float SKIDMARKS_MARK_WIDTH = 0.65f;
    public const float SKIDMARKS_GROUND_OFFSET = 0.05f;
    public const float SKIDMARKS_MIN_DISTANCE = 1.2f;
    #endregion


    #region SHADOW
    public const float SHADOW_DISTANCE = 12f;
    public const float SHADOW_OFFSET = 0.2f;
    #endregion


    #region AI SETTINGS
    public const float AI_DASHING_DRIVER_01 = 0.175f;
    /// <summary>
    /// In this region MIN is not always the smaller value: path-follow distances go 3 to 1 and 20
    /// to 6, and obstacle distances go 35 to 25. The car-avoid distances and arrive-obstacle powers
    /// have equal ends.
    /// </summary>
    public const float AI_MIN_PATH_FOLLOW_MIN_DISTANCE = 3f;
    public const float AI_MAX_PATH_FOLLOW_MIN_DISTANCE = 1f;
    public const float AI_MIN_PATH_FOLLOW_MAX_DISTANCE = 20f;
    public const float AI_MAX_PATH_FOLLOW_MAX_DISTANCE = 6f;
    public const float AI_MIN_PATH_FOLLOW_POWER = 35f;
    public const float AI_MAX_PATH_FOLLOW_POWER = 45f;

    public const float AI_MIN_AVOID_CARS_DISTANCE = 15f;
    public const float AI_MAX_AVOID_CARS_DISTANCE = 15f;
    public const float AI_MIN_AVOID_OBSTACLE_DISTANCE = 35f;
    public const float AI_MAX_AVOID_OBSTACLE_DISTANCE = 25f;
    public const float AI_MIN_ARRIVE_OBSTACLE_DISTANCE = 35f;
    public const float AI_MAX_ARRIVE_OBSTACLE_DISTANCE = 25f;
    public const float AI_MIN_AVOID_OBSTACLE_POWER = 0.4f;
    public const float AI_MAX_AVOID_OBSTACLE_POWER = 0.6f;
    public const float AI_MIN_ARRIVE_OBSTACLE_POWER = 0.6f;
    public const float AI_MAX_ARRIVE_OBSTACLE_POWER = 0.6f;

    public const float AI_BOOSTER_DISTANCE = 15f;


    #endregion


    #region CAMERA SETTINGS
    /// <summary>
    /// Every camera MIN here is below its MAX, for example a field of view from 24.5 to 33.5.
    /// </summary>
    public const float CAMERA_MIN_ORTHOGRAPHICSIZE = 9.0f;
    public const float CAMERA_MAX_ORTHOGRAPHICSIZE = 16.0f;
    public const float CAMERA_MIN_FOV = 24.5f;
    public const float CAMERA_MAX_FOV = 33.5f;
    public const float CAMERA_MIN_DISTANCE = 44.5f;
    public const float CAMERA_MAX_DISTANCE = 73.5f;
    
    public const float CAMERA_MOVE_OFFSET_POWER = 19f;

    /// <summary>
    /// Not readonly, so any code can reassign these vectors at runtime, and every reader sees the
    /// change.
    /// </summary>
    public static Vector3 CAR_MIN_SLOPE_ANGLES = new Vector3(11f, 0f, 6f);
    public static Vector3 CAR_MAX_SLOPE_ANGLES = new Vector3(18f, 0f, 10f);
    #endregion
}
