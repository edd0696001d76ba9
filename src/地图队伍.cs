/// <summary>
/// A named team of at most 50 units: copies of the given templates fill the first slots, and the
/// rest stay null.
/// </summary>
public class 地图队伍
{
    public string 名称;
    public 小兵[] 队伍 = new 小兵[50];
    public int 势力;//1为野外队伍,2为野外城或恶魔城守卫,10/30/50为恶魔城主,100为最终敌人

    //队伍里放的是模板的复制品,战斗会改变它们的血量
    public 地图队伍(string 名称, int 势力, params 小兵[] 模板)
    {
        this.名称 = 名称;
        this.势力 = 势力;
        for (int i = 0; i < 模板.Length; i++)
        {
            队伍[i] = new 小兵(模板[i]);
        }
    }
}
