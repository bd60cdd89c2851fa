/*
 * Maps each EaseType to a curve blending _start toward _end by progress _value, handed out as an
 * EasingFunction bound to the shared instance. Apart from linear, each curve reshapes progress
 * into a factor and returns _start + (_end - _start) * factor, so 0 lands on _start and 1 on _end.
 * The in-out curves split at 0.5 into mirrored halves.
 */
using UnityEngine;

public enum EaseType
{
    linear,
    easeInOutQuad,
    easeOutCubic,
    easeInOutCubic,
    easeInOutSine,
    easeInCirc,
    easeOutCirc,
    easeInOutCirc,
    easeInOutBounce,
    easeInOutBack,
}

//缓动函数: 从_start到_end, _value为0到1的进度
public delegate float EasingFunction(float _start, float _end, float _value);

public class EaseTween
{
    /// <summary>
    /// The curves are instance methods, so each returned delegate is bound to this object.
    /// </summary>
    public static EaseTween instance = new EaseTween();

    public EasingFunction GetEaseFunction(EaseType _type)
    {
        // Any value without a case, EaseType.linear included, falls through to linear.
        switch (_type)
        {
            case EaseType.easeInOutQuad: return easeInOutQuad;
            case EaseType.easeOutCubic: return easeOutCubic;
            case EaseType.easeInOutCubic: return easeInOutCubic;
            case EaseType.easeInOutSine: return easeInOutSine;
            case EaseType.easeInCirc: return easeInCirc;
            case EaseType.easeOutCirc: return easeOutCirc;
            case EaseType.easeInOutCirc: return easeInOutCirc;
            case EaseType.easeInOutBounce: return easeInOutBounce;
            case EaseType.easeInOutBack: return easeInOutBack;
        }
        return linear;
    }

    float linear(float _start, float _end, float _value)
    {
        // Mathf.Lerp clamps progress to 0..1; the other curves do not clamp, so they expect _value
        // to stay in that range.
        return Mathf.Lerp(_start, _end, _value);
    }

    float easeInOutQuad(float _start, float _end, float _value)
    {
        // At 0.25 the factor is 2*0.0625 = 0.125; at 0.75 it is 1 - 2*0.0625 = 0.875.
        float t = _value < 0.5f ? 2 * _value * _value : 1 - 2 * (1 - _value) * (1 - _value);
        return _start + (_end - _start) * t;
    }

    float easeOutCubic(float _start, float _end, float _value)
    {
        float t = 1 - _value;
        return _start + (_end - _start) * (1 - t * t * t);
    }

    float easeInOutCubic(float _start, float _end, float _value)
    {
        float t = _value < 0.5f ? 4 * _value * _value * _value : 1 - 4 * (1 - _value) * (1 - _value) * (1 - _value);
        return _start + (_end - _start) * t;
    }

    float easeInOutSine(float _start, float _end, float _value)
    {
        return _start + (_end - _start) * 0.5f * (1 - Mathf.Cos(Mathf.PI * _value));
    }

    float easeInCirc(float _start, float _end, float _value)
    {
        return _start + (_end - _start) * (1 - Mathf.Sqrt(1 - _value * _value));
    }

    float easeOutCirc(float _start, float _end, float _value)
    {
        float t = _value - 1;
        return _start + (_end - _start) * Mathf.Sqrt(1 - t * t);
    }

    float easeInOutCirc(float _start, float _end, float _value)
    {
        float t = _value * 2;
        if (t < 1)
        {
            return _start + (_end - _start) * 0.5f * (1 - Mathf.Sqrt(1 - t * t));
        }
        t -= 2;
        return _start + (_end - _start) * 0.5f * (Mathf.Sqrt(1 - t * t) + 1);
    }

    float easeOutBounce(float _value)
    {
        // Four parabolas split at 1/2.75, 2/2.75 and 2.5/2.75, each later one shifted and lifted;
        // at 1 the last gives 7.5625*(0.125/2.75)^2 + 0.984375 = 1.
        if (_value < 1 / 2.75f)
        {
            return 7.5625f * _value * _value;
        }
        if (_value < 2 / 2.75f)
        {
            _value -= 1.5f / 2.75f;
            return 7.5625f * _value * _value + 0.75f;
        }
        if (_value < 2.5f / 2.75f)
        {
            _value -= 2.25f / 2.75f;
            return 7.5625f * _value * _value + 0.9375f;
        }
        _value -= 2.625f / 2.75f;
        return 7.5625f * _value * _value + 0.984375f;
    }

    float easeInOutBounce(float _start, float _end, float _value)
    {
        // The first half runs the bounce backwards on 1 - 2*_value and flips it, the second runs
        // it forwards on 2*_value - 1, and both halves are scaled by 0.5.
        float t = _value < 0.5f ? (1 - easeOutBounce(1 - 2 * _value)) * 0.5f : easeOutBounce(2 * _value - 1) * 0.5f + 0.5f;
        return _start + (_end - _start) * t;
    }

    float easeInOutBack(float _start, float _end, float _value)
    {
        // s is about 2.595; at _value 0.25, t is 0.5 and the factor about -0.0997, so the result
        // dips below _start before rising.
        float s = 1.70158f * 1.525f;
        float t = _value * 2;
        if (t < 1)
        {
            t = 0.5f * (t * t * ((s + 1) * t - s));
        }
        else
        {
            t -= 2;
            t = 0.5f * (t * t * ((s + 1) * t + s) + 2);
        }
        return _start + (_end - _start) * t;
    }
}
