/*
 * Counts a placed bomb down once per second with a digit sprite. It then plays a pooled explosion
 * effect and queues a BoomInArea event with the bomb's map cell, radius and bomber. Finally it
 * hands this object to the onBoom callback. StartTick sets all state and must be called before
 * anything else.
 */
using UnityEngine;
using System.Collections;

public class BombView : MonoBehaviour {

    public SpriteRenderer CountDownRenderer;
    private static string CountDownImage = "BombCountDown";
    private float _radius;
    private System.Action<GameObject> _onBoom;
    private Point _mapPos;
    private Player _bomber;
    private WaitForSeconds _oneSec;

    /// <summary>
    /// Shared by every bomb; each effect goes back to the pool once its particle duration has
    /// passed.
    /// </summary>
    static GameObjectPool _BombEffectPool = new GameObjectPool("BombExplode");

    public void StartTick(float countDown, float radius,Vector3 posistion, System.Action<GameObject> onBoom, Point mapPosition, Player bomber) {
        _oneSec = new WaitForSeconds(1f);
        _bomber = bomber;
        _mapPos = mapPosition;
        transform.position = posistion;
        _radius = radius;
        _onBoom = onBoom;
        if (countDown <= 0) {
            Boom();
            return;
        }
        else {
            // The coroutine runs on AppMgr, so it keeps ticking even if this bomb's object is
            // deactivated.
            AppMgr.Instance.StartCoroutine(CountDownProcess(countDown));
        }
    }

    IEnumerator CountDownProcess(float countDown) {
        // Fractions are dropped: 3.7 shows 3, 2 and 1 and explodes after three seconds, while 0.5
        // explodes at once without waiting.
        int leftTime = (int)countDown;
        UpdateCountDownImage(leftTime);
        while (leftTime > 0) {
            yield return _oneSec;
            leftTime--;
            UpdateCountDownImage(leftTime);
        }
        Boom();
    }

    void UpdateCountDownImage(int leftTime) {
        if (leftTime > 0) {
            CountDownRenderer.enabled = true;
            Sprite targetSprite = Resources.Load<Sprite>(CountDownImage + leftTime);
            if(targetSprite!=null)
                CountDownRenderer.sprite = targetSprite;
        }
        else {
            CountDownRenderer.enabled = false;
        }
    }

    void Boom() {
        GameObject effectObj = _BombEffectPool.Pop();
        effectObj.transform.position = new Vector3(transform.position.x, transform.position.y, -20f);
        var ps = effectObj.GetComponent<ParticleSystem>();
        ps.Play(true);
        AppMgr.Instance.DelayAction(ps.main.duration, () => {
            _BombEffectPool.Push(effectObj);
        });

        AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.BoomInArea, _mapPos, _radius, _bomber));

        if (_onBoom != null) {
            _onBoom(gameObject);
        }

    }
}
