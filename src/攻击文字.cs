/*
 * Moves an attack label toward the centre of its parent, then hands the hit to the attacker's
 * script and removes itself. 更新属性 must run before the first Update, because Update reads rt, which
 * 更新属性 sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class 攻击文字 : MonoBehaviour
{
    public 小兵战斗 攻击者;
    public 小兵战斗 目标;
    public int 攻击类型;
    public int 战斗力;
    public bool 飞行;
    public RectTransform rt;

    public void 更新属性(小兵战斗 攻击者, 小兵战斗 目标, int 攻击类型, int 战斗力, string 文字, bool 飞行)
    {
        this.攻击者 = 攻击者;
        this.目标 = 目标;
        this.攻击类型 = 攻击类型;
        this.战斗力 = 战斗力;
        this.飞行 = 飞行;
        GetComponent<Text>().text = 文字;
        rt = GetComponent<RectTransform>();
    }

    //飞到所在格子的中心,到了就对格子里的小兵(没有目标时)做命中计算
    private void Update()
    {
        if (!飞行)
        {
            return;
        }
        if (rt.anchoredPosition != Vector2.zero)
        {
            // At 600 per second and a 0.02 s frame, the label moves 12 per frame, so a label
            // starting 120 away arrives on the 10th frame.
            rt.anchoredPosition = Vector2.MoveTowards(rt.anchoredPosition, Vector2.zero, 600 * Time.deltaTime);
            return;
        }
        飞行 = false;
        if (目标 == null)
        {
            Transform tra = transform.parent.Find("队伍兵种(Clone)");
            目标 = tra == null ? null : tra.GetComponent<小兵战斗>();
        }
        //攻击者已死的不再结算:胜负已定后对方全死,这样不会再判一次胜负
        if (攻击者 != null)
        {
            攻击者.攻击文字到达目标地点开始进行命中计算和伤害判断(目标, 攻击类型, 战斗力);
        }
        Destroy(gameObject);
    }
}
