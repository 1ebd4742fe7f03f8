/*
 * Third-person follow camera whose framing depends on the main character's controllable type,
 * weapon and alive state. Each frame, Update runs HandleCameraType. That copies the character's
 * offsets and FOV, advances the mode on the ChangeCamera button and loads a preset from
 * m_CameraAttribute into the shared height, distance and damping fields. Each physics step,
 * FixedUpdate runs FollowTarget, which either parents the camera to a mount transform on the
 * character or unparents it and lets CameraLook trail the target using those fields. Start must
 * run first, because it registers the static instance and caches the Camera and Grayscale
 * components.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
public class RaceCamera : MonoBehaviour {
    //REFERENCE
    public Transform target;
		
    //VARIABLES
    public static RaceCamera RACE_CAMERA = null;
    
    /// <summary>
    /// Re-copied every frame from the main character. CameraLook adds it to the target position,
    /// and its y also raises the starting point of the height smoothing.
    /// </summary>
    public Vector3 positionOffset       = Vector3.zero;
    public Vector3 lookAtOffset         = Vector3.zero;
    public Vector3 lookAtExtraOffset    = Vector3.zero;
    /// <summary>
    /// Applied last in CameraLook on top of the look rotation; identity means no shake.
    /// </summary>
    public Quaternion shakeRotation     = Quaternion.identity;

    /// <summary>
    /// Presets are picked by index in HandleCameraType: 0 boat or animal, 2 weapon type None or
    /// rifle, 3 grenade, 4 bazooka, 5 unarmed pedestrian, 6 car or motorcycle, 8 plane or
    /// helicopter, 10 dead or suicide. The array needs at least eleven entries.
    /// </summary>
    [SerializeField]
    private CameraAttribute[] m_CameraAttribute;

    private Camera  m_Camera;

    /// <summary>
    /// The ChangeCamera button cycles these as the integers 0 to 5, so the wrap check in
    /// HandleCameraType must change if a mode is added.
    /// </summary>
    public enum CameraType
    {
        normal=0,
        flying=1,
        frontal=2,
        interior=3,
        wheel=4,
        inverseFrontal=5,
    };

    public CameraType cameraType;

    /// <summary>
    /// x and y start as the camera's initial yaw and pitch and feed the orbit angles in
    /// CameraControl.
    /// </summary>
    [HideInInspector] public float x = 0.0F;
    [HideInInspector] public float y = 0.0F;
    [HideInInspector] public float z = 0.0F;
    [HideInInspector] public float xSmooth = 0.0F;
    [HideInInspector] public float ySmooth = 0.0F;
    [HideInInspector] public float zSmooth = 0.0F;
    private float xSmooth2 = 0.0F;
    private float ySmooth2 = 0.0F;
    private float xVelocity = 0.0f;
    private float yVelocity = 0.0f;
    private float zVelocity = 0.0f;
    private float xSmooth2Velocity = 0.0f;
    private float ySmooth2Velocity = 0.0f;
    private float distanceVelocity = 0.0f;
    public float smoothTime = 0.15f;
    public float smoothRotate = 0.1f;
    public float xSpeed = 150.0F;
    public float ySpeed = 150.0F;
    public float yMinLimit = -40;
    public float yMaxLimit = 60;
    public float cameraDistance = 2.5f;
    public Vector3 targetOffset = Vector3.zero;
    private Vector3 posVelocity = Vector3.zero;
    private Vector3 targetPos;
    private Quaternion rotation;
    
    /// <summary>
    /// These working values are loaded by GetCameraAttribute or the flying case and read by
    /// FollowTarget and CameraLook. height is never loaded, only clamped into [minHeight,
    /// maxHeight].
    /// </summary>
    private float    maxHeight               = 2.0f;
    private float    minHeight               = 0.0f;
    private float    height                  = 1.0f;
    private float    distance                = 7.0f;
    private float    heightDamping           = 9.0f;
    private float    rotationDamping         = 9.0f;
    private float    lateralDistance         = 0.0f;
    /// <summary>
    /// Gates the horizontal and mouse yaw input block in FollowTarget.
    /// </summary>
    private bool     rotationAllowed         = false;
    
    private UnityStandardAssets.ImageEffects.Grayscale grayScale;
    
    private Vector3  actualRotation          = Vector3.zero;
    private Vector3  extraRotationTarget     = Vector3.zero;
    private Vector3  extraRotationActual     = Vector3.zero;

    void Start () 
    {		
        // A later RaceCamera's Start overwrites this handle.
        RACE_CAMERA                         = this;
        // The Grayscale effect must be on this object, since it is switched off right away.
        grayScale                           = this.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>();
        grayScale.enabled                   = false;
			
        m_Camera                            = GetComponent<Camera>();
			
        // Seed the orbit angles from the starting pose: x is yaw, y is pitch.
        Vector3 angles                      = this.transform.eulerAngles;
        x                                   = angles.y;
        y                                   = angles.x;
    }
	
    public void EnableGrayScale()
    {
        // Turns the effect on only when GRAY_WASTED is set; otherwise it is set off.
        grayScale.enabled = MainDefines.GRAY_WASTED;
    }

    void HandleCameraType()
    {
        if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
        {
            // Work on the mode as an int so the button can step it and wrap it.
            int currentCamType = (int)cameraType;
            // Offsets and FOV are re-read every frame, so switching character or vehicle changes
            // the framing at once.
            positionOffset = MainManager.MAIN_MANAGER.mainCharacter.cameraPositionOffset;
            lookAtOffset = MainManager.MAIN_MANAGER.mainCharacter.cameraLookAtOffset;
            lookAtExtraOffset = MainManager.MAIN_MANAGER.mainCharacter.cameraLookAtExtraOffset;
            m_Camera.fieldOfView = MainManager.MAIN_MANAGER.mainCharacter.cameraFOV;

            if (CrossPlatformInputManager.GetButtonDown("ChangeCamera"))
            {
                currentCamType++;
            }
            


            // Wraps past the last mode: pressing in inverseFrontal (5) gives 6, which resets to
            // normal (0).
            if (currentCamType > 5) currentCamType = 0;
            cameraType = ((CameraType)currentCamType);


            // When FPS_CAMERA is set the button has no lasting effect: pedestrians always get
            // interior, everything else frontal.
            if (MainDefines.FPS_CAMERA)
            {
                cameraType = CameraType.normal;

                    if (MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.pedestrian)
                    {
                        cameraType = CameraType.interior;
                    }
                    else
                    {
                        cameraType = CameraType.frontal;
                    }
            }
            
            // Attached modes only set a short near plane and load no preset, because their pose
            // comes from mount transforms in FollowTarget.
            if (cameraType == CameraType.frontal)
            {
                m_Camera.nearClipPlane = 0.1f;
            }
            else if(cameraType == CameraType.interior)
            {
                m_Camera.nearClipPlane = 0.1f;
            }
            else if (cameraType == CameraType.wheel)
            {
                m_Camera.nearClipPlane = 0.1f;
            }
            else if (cameraType == CameraType.inverseFrontal)
            {                  
                m_Camera.nearClipPlane = 0.1f;
            }
            else if (Pedestrian.MAIN_PEDESTRIAN.IsSuicide || !Pedestrian.MAIN_PEDESTRIAN.GetAlive())
            {
                GetCameraAttribute(10);
            }
            else
            {
                switch (cameraType)
                {
                    case CameraType.normal:
                        // Controllable types not listed here keep the preset loaded last.
                        switch (MainManager.MAIN_MANAGER.mainCharacter.controllableType)
                        {
                            case GenericControllable.cControllableType.boat:
                            case GenericControllable.cControllableType.animal:
                                GetCameraAttribute(0);
                                break;


                            case GenericControllable.cControllableType.pedestrian:
                                if (Pedestrian.MAIN_PEDESTRIAN.GetArmed())
                                {
                                    // Weapon types not listed here keep the preset loaded last.
                                    switch (Pedestrian.MAIN_PEDESTRIAN.CurrentWeapon.type)
                                    {
                                        case WeaponType.None:
                                        case WeaponType.Rifle:
                                            GetCameraAttribute(2);
                                            break;

                                        case WeaponType.Grenade:
                                            GetCameraAttribute(3);
                                            break;

                                        case WeaponType.Bazooka:
                                            GetCameraAttribute(4);
                                            break;
                                    }      
                                }
                                else
                                {
                                    GetCameraAttribute(5);
                                }
                                break;

                            case GenericControllable.cControllableType.car:
                            case GenericControllable.cControllableType.motorcycle:
                                GetCameraAttribute(6);
                                break;


                            case GenericControllable.cControllableType.plane:
                            case GenericControllable.cControllableType.helicopter:
                                GetCameraAttribute(8);
                                break;
                        }

                        break;

                    case CameraType.flying:
                        // Flying uses fixed values instead of a preset. Equal min and max heights
                        // pin height through the clamp in FollowTarget, so a height of 1 becomes
                        // 20.
                        minHeight = 20.0f;
                        maxHeight = 20.0f;
                        distance = 10.0f;
                        heightDamping = 2.0f;
                        rotationDamping = 2.0f;
                        lateralDistance = 0.0f;

                        // A larger near plane than the 0.1 used by the attached modes.
                        GetComponent<Camera>().nearClipPlane = 1.0f;
                        break;


                    case CameraType.frontal:
                        break;

                    case CameraType.interior:
                        break;

                    case CameraType.wheel:
                        break;

                    case CameraType.inverseFrontal:
                        break;

                }
            }
        }
    }
	
    void Update()
    { 
        // Mode handling waits until a target is assigned.
        if (target)
        {
            HandleCameraType();
        }
    }

    /// <summary>
    /// Following runs at the physics rate, so the Time.deltaTime used in CameraLook is the fixed
    /// step.
    /// </summary>
    public virtual void FixedUpdate()
    {
        FollowTarget();
    }

    void LateUpdate()
    {

    }

    void FollowTarget()
    {
        if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
        {
            // The special camera overrides every mode: it mounts on the inverse-frontal transform
            // and keeps facing the target.
            if (MainManager.MAIN_MANAGER.mainCharacter.EnableSpecialCamera)
            {
                transform.rotation = Quaternion.identity;
                transform.position = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.localPosition = Vector3.zero;
                transform.parent = MainManager.MAIN_MANAGER.mainCharacter.InverseFrontalCameraTransform;
                transform.LookAt(target.transform);
            }

            else if (cameraType == CameraType.frontal)
            {
                // This reset repeats every physics step. Assigning parent keeps the world pose, so
                // the camera sits exactly on the mount from the step after the parent was first
                // set.
                transform.rotation = Quaternion.identity;
                transform.position = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.localPosition = Vector3.zero;
                transform.parent = MainManager.MAIN_MANAGER.mainCharacter.FrontalCameraTransform;
            }
            else if (cameraType == CameraType.interior)
            {
                transform.rotation = Quaternion.identity;
                transform.position = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.localPosition = Vector3.zero;
                transform.parent = MainManager.MAIN_MANAGER.mainCharacter.InteriorCameraTransform;
            }
            else if (cameraType == CameraType.wheel)
            {
                transform.rotation = Quaternion.identity;
                transform.position = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.localPosition = Vector3.zero;
                transform.parent = MainManager.MAIN_MANAGER.mainCharacter.WheelCameraTransform;
            }
            else if (cameraType == CameraType.inverseFrontal)
            {
                transform.rotation = Quaternion.identity;
                transform.position = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.localPosition = Vector3.zero;
                transform.parent = MainManager.MAIN_MANAGER.mainCharacter.InverseFrontalCameraTransform;
            }

           
            else
            {
                // Orbit modes detach from any mount before CameraLook places the camera in world
                // space.
                transform.parent = null;

                if (target)
                {
                    if (rotationAllowed)
                    {
                        // Horizontal input eases an extra yaw toward ±90 degrees, and mouse X adds
                        // to actualRotation each step.
                        float horizontal                    = Input.GetAxis("Horizontal");

                        extraRotationTarget.y               = 90.0f * horizontal;
                        extraRotationActual                 = Vector3.Lerp(extraRotationActual,extraRotationTarget,1.0f * Time.deltaTime);

                        actualRotation                      += new Vector3(0,Input.GetAxis("Mouse X"),0);
                    }

                    // Keeps height inside the current preset's band. After flying (20), a preset
                    // with max 2 brings it down to 2.
                    if (height > maxHeight)
                        height = maxHeight;

                    if (height < minHeight)
                        height = minHeight;

                    CameraLook();
                }
            }
        }
    }

    //Function to Rotate Camera around object and move with him

    void CameraLook()
    {
        // Yaw and height each move a fraction rotationDamping·dt or heightDamping·dt of the way
        // toward the target's. For example, damping 9 at a 0.02 s step covers 18% per step.
        float wantedRotationAngle       = target.eulerAngles.y;
        float wantedHeight              = target.position.y + height;
        float currentRotationAngle      = transform.eulerAngles.y;
        float currentHeight             = transform.position.y + positionOffset.y;
        currentRotationAngle            = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight                   = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        Quaternion currentRotation      = Quaternion.Euler(0, currentRotationAngle, 0);

        transform.position              = target.position + positionOffset;
        // Step back by distance along the smoothed yaw, so the camera trails behind the target's
        // heading.
        transform.position              -= currentRotation * Vector3.forward * distance;
        // lateralDistance runs along world X, so this side shift does not turn with the target.
        transform.position              += (lateralDistance * Vector3.right);
        // Only the height comes from the smoothed value; x and z are set directly each step.
        transform.position              = new Vector3(transform.position.x, currentHeight, transform.position.z);

        Vector3 lookAtVector            = target.position - transform.position;
        // RotateTowards caps the turn at Time.time degrees per call. The cap is tight only in the
        // first seconds after load and soon lets the look reach its goal in one step.
        Quaternion rot                  = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(lookAtVector + lookAtOffset + lookAtExtraOffset), Time.time * 1.0f);
        transform.rotation              = rot * shakeRotation;
    }

    /// <summary>
    /// Orbit variant driven by x, y and touchpad input, plus a sway that grows with the target
    /// Rigidbody's speed. The target must carry a Rigidbody.
    /// </summary>
    void CameraControl()
    {
        if (!target)
        {
            return;
        }
        Rigidbody player        = target.GetComponent<Rigidbody>();

        // La camara se mueve de izquierda a derecha y de arriba a abajo en funcion de la velocidad del jugador
        xSmooth2           = Mathf.SmoothDamp(xSmooth2, CrossPlatformInputManager.GetAxis("MoveTouchpad_X")/5f, ref xSmooth2Velocity, 0.1f);
        ySmooth2           = Mathf.SmoothDamp(ySmooth2, CrossPlatformInputManager.GetAxis("MoveTouchpad_Y")/5f, ref ySmooth2Velocity, 0.1f);
        // Keep pitch inside yMinLimit..yMaxLimit before building the rotation.
        y           = ClampAngle(y, yMinLimit, yMaxLimit);
        // The sway from CameraMotion is multiplied by speed: at 10 m/s, a ±0.5 sway becomes up to
        // ±5 degrees of yaw.
        xSmooth     = Mathf.SmoothDamp(xSmooth, x + CameraMotion(2, 1) * player.velocity.magnitude, ref xVelocity, smoothTime);
        ySmooth     = Mathf.SmoothDamp(ySmooth, y + CameraMotion(2, .5f) * player.velocity.magnitude, ref yVelocity, smoothTime);
        zSmooth     = Mathf.SmoothDamp(zSmooth, CameraMotion(1, .5f) * player.velocity.magnitude, ref zVelocity, smoothTime);
        rotation    = Quaternion.Euler(ySmooth, xSmooth, zSmooth);
        // Touchpad offsets are clamped to ±0.4 sideways and ±0.2 vertically before easing the
        // camera offset.
        targetPos   = Vector3.SmoothDamp(targetPos, transform.TransformDirection(Mathf.Clamp(xSmooth2, -.4f, .4f), 0, 0) + new Vector3(0, targetOffset.y - Mathf.Clamp(ySmooth2, -.2f, .2f)), ref posVelocity, smoothRotate);

        transform.position = targetPos + target.position + transform.TransformDirection(targetOffset.x, 0, 0.1f);// Mover la camara acorde con el movimiento del jugador
        transform.rotation = rotation;
        Debug.Log(rotation * shakeRotation + " " + shakeRotation);
    }

    // Movimiento oscilante
    float CameraMotion(float speed, float angle)
    {
        // With speed 2 and angle 1, PingPong(2t, 1) runs over [0, 1] and is shifted to [-0.5,
        // 0.5], repeating every second.
        return Mathf.PingPong(Time.time * speed, angle) - angle / 2;
    }

    /// <summary>
    /// Unwraps at most one turn, then clamps. With limits -40..60, 370 becomes 10, and -400 becomes
    /// -40 before the clamp.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360) angle += 360;
        if (angle > 360) angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
 
    /// <summary>
    /// Copies one preset into the working fields that CameraLook reads, and applies the near plane
    /// immediately. The index must lie within m_CameraAttribute.
    /// </summary>
    void GetCameraAttribute(int arrayIndex)
    {
        minHeight = m_CameraAttribute[arrayIndex].minHeight;
        maxHeight = m_CameraAttribute[arrayIndex].maxHeight;
        distance = m_CameraAttribute[arrayIndex].distance;
        heightDamping = m_CameraAttribute[arrayIndex].heightDamping;
        rotationDamping = m_CameraAttribute[arrayIndex].rotationDamping;
        lateralDistance = m_CameraAttribute[arrayIndex].lateralDistance;
        m_Camera.nearClipPlane = m_CameraAttribute[arrayIndex].nearClipPlane;
    }

    /// <summary>
    /// One camera preset as edited in the Inspector; m_CameraAttribute holds them in index order.
    /// </summary>
    [System.Serializable]
    class CameraAttribute
    {
        public GenericControllable.cControllableType    cameraType;
        public WeaponType                               weaponType;
        public float                                    minHeight;
        public float                                    maxHeight;
        public float                                    distance;
        public float                                    heightDamping;
        public float                                    rotationDamping;
        public float                                    lateralDistance;
        public float                                    nearClipPlane;
    }
}
}
