using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CustomMethod
{
    /// <summary>
    /// 패널을 좌우로 뒤집습니다.
    /// </summary>
    public static void FlipLocalX(Transform target, bool isFlip)
    {
        Vector3 scale = target.localScale;
        scale.x = isFlip ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
        target.localScale = scale;
    }

    /// <summary>
    /// 목록 가운데 하나를 무작위로 반환합니다.
    /// </summary>
    public static T GetRandom<T>(IEnumerable<T> list)
    {
        T[] array = list.ToArray();
        return array[Random.Range(0, array.Length)];
    }
}
