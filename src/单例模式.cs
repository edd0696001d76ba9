/// <summary>
/// Gives each type T one shared static instance, built with its parameterless constructor.
/// </summary>
public class 单例模式<T> where T : new()
{
    //新游戏时可以替换
    public static T 单例 = new T();
}
