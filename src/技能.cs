/// <summary>
/// Plain data: a skill's mana cost and its damage or heal amount.
/// </summary>
public class 技能
{
    public string 名称;
    public int 所需蓝量;
    public int 战斗力;//施法用
    public int 回血;//治疗用
}
