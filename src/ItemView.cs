/*
 * Moves a pickup item each frame, in a straight line at its config's speed or, after it touches a
 * magnet, toward that magnet, and reports contacts through events: a player hit raises
 * OnHitPlayer, a wall hit raises OnHitWall and reverses the direction.
 */
using UnityEngine;

public class ItemView : MonoBehaviour
{
    private ItemConfig _curConfig;
    private Vector3 _direction;  

    private Rigidbody _rigidBody;
    private SpriteRenderer _sprite;


    public ItemActor Item { get; protected set; }

    public event System.Action<Player> OnHitPlayer;
    public event System.Action OnHitWall;




    private void Awake()
    {
        _rigidBody = GetComponent<Rigidbody>();
        _sprite = GetComponent<SpriteRenderer>();

        _followTarget = null;
    }

    public void Attach(ItemActor item)
    {
        Item = item;
    }


    Transform _followTarget;
    public void SetFollowTarget(Transform follow)
    {
        _followTarget = follow;
    }

    public void ClearFollowTarget()
    {
        _followTarget = null;
    }

    public void UpdateDisplay(ItemConfig data,Vector3 position,Vector3 diretion)
    {
        _sprite.sprite = Resources.Load<Sprite>(data.ResourceName);
        _rigidBody.position=position;
        _direction = diretion;
        _curConfig = data;
    }

    private void Update()
    {
        // A follow target overrides straight movement and stays until ClearFollowTarget.
        if (_followTarget != null)
        {
            var pos = _rigidBody.position;
            var tarPos = _followTarget.position;
            var dir = (tarPos - pos).normalized;
            // 20 units a second, whatever the frame rate.
            pos += dir * Time.deltaTime * GameConfig.ItemMagnetSpeed;
            _rigidBody.MovePosition(pos);
        }
        else
        {
            var pos = _rigidBody.position;
            // Needs UpdateDisplay to have run, since the speed comes from _curConfig.
            pos += _direction * Time.deltaTime * _curConfig.MoveSpeed;
            // Straight movement pins z to GameConfig.TopZ each frame; movement toward a target
            // does not.
            pos.z = GameConfig.TopZ;
            _rigidBody.MovePosition(pos);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var go = other.gameObject;
        var player = go.GetComponent<PlayerView>();
        // A player hit counts only when a listener is attached; otherwise the contact falls
        // through to the wall and magnet tests.
        if (player && OnHitPlayer != null)
        {
            OnHitPlayer(player.CurPlayer);
        }
        else if(go.tag == GameConfig.WallTag)
        {
            if (OnHitWall != null)
            {
                OnHitWall();
            }
            // Both x and y are negated, so the item goes back the way it came, and z becomes 0;
            // e.g. (1, 0.5, 0) turns into (-1, -0.5, 0).
            _direction = new Vector3(-_direction.x, -_direction.y);

        }
        else if (go.tag == GameConfig.MagnetTag && _followTarget == null)
        {
            _followTarget = go.transform;
        }
    }

  
}
