/*
 * Holds two fixed lookup tables, both built once in the constructor: eight bullet records and
 * eighteen skill-icon records. Each record's id equals its array index plus one. The two lookup
 * methods subtract one from the id to index the array, so only ids 1–8 and 1–18 are valid, and any
 * other id throws IndexOutOfRangeException. The single instance comes from Singleton's
 * getInstance, which calls the public parameterless constructor, so both tables are filled on
 * first access. SkillRandom reads the skill-icon table both directly and by id.
 */
using UnityEngine;

public class ConfigManager : Singleton<ConfigManager>
{
    public ConfigManager()
    {

        // Slot k holds id k+1, and GetConfigBulletId relies on that order. The third argument is
        // maxDamage, and the fourth is stored in flyDistance, which is 0.4 for ShockWave and 1.5
        // for every other bullet.
        configBullets = new ConfigBullets[8];
        configBullets[0] = new ConfigBullets(1, "Arrow", 8, 1.5f);
        configBullets[1] = new ConfigBullets(2, "Axe", 16, 1.5f);
        configBullets[2] = new ConfigBullets(3, "Dumbbell", 17, 1.5f);
       configBullets[3] = new ConfigBullets(4, "Hammer", 10, 1.5f);
       configBullets[4] = new ConfigBullets(5, "OMAHAWK", 14, 1.5f);
       configBullets[5] = new ConfigBullets(6, "ShockWave", 17, 0.4f);
       configBullets[6] = new ConfigBullets(7, "TheTorch", 15, 1.5f);
       configBullets[7] = new ConfigBullets(8, "Boomerang", 13, 1.5f);
        // Uses the same id = index + 1 layout. The second argument becomes iconName, which
        // SkillRandom uses to load sprites from "UI/" + iconName, and the fourth becomes
        // functionName.
        configSkillIcon = new ConfigSkillIcon[18];
        configSkillIcon[0] = new ConfigSkillIcon(1, "Arrow", 3, "jian");
        configSkillIcon[1] = new ConfigSkillIcon(2, "Axe", 5, "futou");
        configSkillIcon[2] = new ConfigSkillIcon(3, "Dumbbell", 3, "gangling");
        configSkillIcon[3] = new ConfigSkillIcon(4, "Hammer", 4, "liangtou");
        configSkillIcon[4] = new ConfigSkillIcon(5, "OMAHAWK", 5, "zhanfu");
        configSkillIcon[5] = new ConfigSkillIcon(6, "ShockWave", 5, "bo");
        configSkillIcon[6] = new ConfigSkillIcon(7, "TheTorch", 5, "huoba");
        configSkillIcon[7] = new ConfigSkillIcon(8, "Boomerang", 5, "huixuanbiao");
        configSkillIcon[8] = new ConfigSkillIcon(9, "Rebound", 5, "fantan");
        configSkillIcon[9] = new ConfigSkillIcon(10, "Rotate", 5, "xuanzhuan");
        configSkillIcon[10] = new ConfigSkillIcon(11, "PierceThrough", 5, "chuanqiang");
        configSkillIcon[11] = new ConfigSkillIcon(12, "Ramge", 5, "zhengjiashecheng");
        configSkillIcon[12] = new ConfigSkillIcon(13, "Attack", 5, "zengjiagongji");
        configSkillIcon[13] = new ConfigSkillIcon(14, "HP", 5, "jiaxue");
        configSkillIcon[14] = new ConfigSkillIcon(15, "Crit", 5, "baoji");
        configSkillIcon[15] = new ConfigSkillIcon(16, "Muzzle", 5, "qiangkoushu");
        configSkillIcon[16] = new ConfigSkillIcon(17, "Trigeminal", 5, "liangbianfashe");
        configSkillIcon[17] = new ConfigSkillIcon(18, "BackShoot", 5, "xianghoushe");

    }
    /// <summary>
    /// Private, so it can only be reached through GetConfigBulletId.
    /// </summary>
    ConfigBullets[] configBullets;
    public ConfigSkillIcon[] configSkillIcon;
    /// <summary>
    /// Ids are 1-based: id 1 maps to index 0 ("Arrow"), while ids 0 or 9 throw. The result is a
    /// struct copy, so changing its fields leaves the table unchanged.
    /// </summary>
    public ConfigBullets GetConfigBulletId(int _id)
    {

        return configBullets[_id - 1];
    }
    /// <summary>
    /// Valid ids are 1–18; for example, id 12 returns index 11 ("Ramge"). The result is a struct
    /// copy of the entry.
    /// </summary>
    public ConfigSkillIcon GetConfigSkillIconId(int _id)
    {

        return configSkillIcon[_id - 1];
    }
    public struct ConfigBullets
    {
        public ConfigBullets(int _bulletId, string _bulletName, float _maxDamage, float _flyTime)
        {

            bulletId = _bulletId;
            maxDamage = _maxDamage;
            // The fourth constructor argument is stored in flyDistance.
            flyDistance = _flyTime;
            bulletName = _bulletName;
        }

        public int bulletId;
        ///武器名字
        public string bulletName;
        ///伤害上限值
        public float maxDamage;
        ///飞行距离
        public float flyDistance;
    }
    /// <summary>
    /// 技能配置类
    /// </summary>
    public struct ConfigSkillIcon
    {
        public ConfigSkillIcon(int _iconID, string _itemName, int _percent, string _functionName)
        {
            iconID = _iconID;
            // The _itemName parameter fills iconName.
            iconName = _itemName;
            percent = _percent;
            functionName = _functionName;
        }
        public int iconID;
        ///Icon名字
        public string iconName;
        ///武器技能概率
        public int percent;
        ///技能脚本名字
        public string functionName;
    }

    void Start()
    {


    }

    void Update()
    {

    }
}
