/*
 * Each frame, flips and rotates this object to follow the player's pump aim input. The facing side
 * is kept in isRight between frames. The rotation is the aim angle measured from that side,
 * clamped to plus or minus maxRotation, and pumpDir is exposed as the aim direction. Start must
 * find a PlayerStateMachine in a parent before Update runs.
 */
using UnityEngine;

public class RotatePump : MonoBehaviour
{
    [SerializeField] private float _rotationSpeed = 150.0f;
    public float maxRotation = 90.0f;
    private PlayerStateMachine _player;
    public GameObject playerSprite;
    private Vector3 defaultSize;

    private bool isRight = true;

    public Vector3 pumpDir;
    // Start is called before the first frame update
    void Start()
    {
        defaultSize = this.gameObject.transform.localScale;
        _player = GetComponentInParent<PlayerStateMachine>();
        
    }

    // Update is called once per frame
    void Update()
    {
        PumpRotation();
    }
    private void PumpRotation()
    {
        // Horizontal movement decides facing unless the player is recoiling. Otherwise the aim
        // input's horizontal sign decides, and with neither the last facing is kept.
        if (_player.PlayerInputManager.CurrentMovementInput.x != 0 && !_player.IsRecoilState)
        {
            transform.localScale = new Vector3(_player.PlayerInputManager.CurrentMovementInput.x > 0 ? defaultSize.x : -defaultSize.x, defaultSize.y, defaultSize.z);

            if(_player.PlayerInputManager.CurrentMovementInput.x > 0)
            {
                isRight = true;
            }
            else
            {
                isRight = false;
            }
        }
        else if (_player.PlayerInputManager.CurrentPumpMovementInput.x != 0)
        {
            transform.localScale = new Vector3(_player.PlayerInputManager.CurrentPumpMovementInput.x > 0 ? defaultSize.x : -defaultSize.x, defaultSize.y, defaultSize.z);
        
            if (_player.PlayerInputManager.CurrentPumpMovementInput.x > 0)
            {
                isRight = true;
            }
            else
            {
                isRight = false;
            }
        }

        float angle = 0;
        if (isRight)
        {
            // e.g. aim input (1,1) gives 45° and (0,1) gives 90°, both inside the default 90°
            // clamp.
            angle = Mathf.Clamp(Mathf.Atan2(_player.PlayerInputManager.CurrentPumpMovementInput.y, _player.PlayerInputManager.CurrentPumpMovementInput.x) * Mathf.Rad2Deg, -maxRotation, maxRotation);
            pumpDir = transform.right;
        }
        else
        {
            // Input is negated so the angle is measured from the left; e.g. (-1,1) becomes
            // atan2(-1,1) = -45°. pumpDir is negated because transform.right ignores the negative
            // x scale.
            angle = Mathf.Clamp(Mathf.Atan2(-_player.PlayerInputManager.CurrentPumpMovementInput.y, -_player.PlayerInputManager.CurrentPumpMovementInput.x) * Mathf.Rad2Deg, -maxRotation, maxRotation);
            pumpDir = -transform.right;
            
        }

        // Needed on the left side: negating a zero input gives -0, and atan2(-0,-0) is -180°,
        // which the clamp would turn into -90°.
        if (_player.PlayerInputManager.CurrentPumpMovementInput.y == 0 && _player.PlayerInputManager.CurrentPumpMovementInput.x == 0)
        {
            angle = 0;
        }


        // The player sprite is flipped toward the aim only while there is no horizontal movement
        // input.
        if(_player.PlayerInputManager.CurrentPumpMovementInput.x != 0 && _player.PlayerInputManager.CurrentMovementInput.x == 0)
        {
            playerSprite.transform.localScale = new Vector3(_player.PlayerInputManager.CurrentPumpMovementInput.x > 0 ? 1 : -1, 1, 1);
        }
        
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

}
