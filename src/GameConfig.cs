/// <summary>
/// 游戏框架启动前的游戏配置文件
/// </summary>
public class GameConfig
{
}
