/*
 * Shakes the object's local position with random x/y offsets that shrink over a set number of
 * steps. The saved rest position is restored when the steps end or when StopShake is called.
 */
using UnityEngine;
using System.Collections;

//镜头震动
public class CameraShake : MonoBehaviour
{
    protected Vector3 mOrgPos;
    protected bool mIsShake;

    //_range 幅度 _time 时长 _count 次数 _isLoop 循环到StopShake
    public void StartShake(float _range, float _time, int _count, bool _isLoop)
    {
        // StopShake restores this rest position.
        mOrgPos = transform.localPosition;
        mIsShake = true;
        StartCoroutine(Shake(_range, _time, _count, _isLoop));
    }

    public void StopShake()
    {
        if (mIsShake)
        {
            mIsShake = false;
            transform.localPosition = mOrgPos;
        }
    }

    IEnumerator Shake(float _range, float _time, int _count, bool _isLoop)
    {
        // Each step lasts _time/_count seconds.
        float step = _time / _count;
        do
        {
            for (int i = 0; i < _count && mIsShake; i++)
            {
                // Amplitude falls linearly per step. With range 10 and count 4, the steps use 10,
                // 7.5, 5 and 2.5.
                float range = _range * (1f - (float)i / _count);
                Vector3 pos = mOrgPos;
                pos.x += Random.Range(-range, range);
                pos.y += Random.Range(-range, range);
                transform.localPosition = pos;
                yield return new WaitForSeconds(step);
            }
        } while (_isLoop && mIsShake);
        // Restores the rest position after a non-looping run. If StopShake already ended the loop,
        // this call does nothing.
        StopShake();
    }
}
