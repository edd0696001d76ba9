/// <summary>
/// Stats of one unit. The copy constructor copies each public field by reflection, and every field
/// is a number or a string, so the copy shares nothing mutable with its template.
/// </summary>
public class 小兵
{
    public string 名称;
    public int 价格;
    public int 兵种类型;//0为近战,1为弓箭手,2为法师,3为牧师
    public int 战斗力;
    public int 血量;
    public int 血量上限;
    public int 蓝量;
    public int 蓝量上限;
    public float 蓄魔速度;
    public float 射击间隔;
    public int 技能 = -1;//技能列表的下标,-1为没有技能
    public string 攻击文字;
    public int 阵营;//1为恶魔,0为其他
    public int 奖励恶魔之心;
    public int 奖励粮食;

    public 小兵()
    {
    }

    //复制一个独立的小兵
    public 小兵(小兵 模板)
    {
        foreach (var f in typeof(小兵).GetFields())
        {
            f.SetValue(this, f.GetValue(模板));
        }
    }
}
