// Starts the game as a console program: the scene on the home page, then one typed command a line
// until the input ends.
using System;

场景 游戏 = new 场景();
Console.WriteLine(游戏.显示());
string 行;
while ((行 = Console.ReadLine()) != null)
{
    string 输出 = 游戏.执行(行);
    if (输出 != "")
    {
        Console.WriteLine(输出);
    }
}
