using UnityEngine;


public delegate void SetData(int score);

public enum SkillSort
{
    //技能图片1
    SkillImage1,
    //技能图片2
    SKillImage2,
    //技能图片3
    SKillImage3,
}

/// <summary>
/// Rebound and Rotate are chosen by bullet IDs 9 and 10 in LanPlayer.
/// </summary>
public enum BulletType
{
    //直线飞行
    DirectFlight,
    //反弹
    Rebound,
    //旋转
    Rotate,
}

/// <summary>
/// Standard uses experience and levels. Guards uses waves and base health.
/// </summary>
public enum Model
{
    //标准模式
    Standard,
    //守卫模式
    Guards,
}
