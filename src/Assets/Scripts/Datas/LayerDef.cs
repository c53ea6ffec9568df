/// <summary>
/// Unity layer indices for spaceship, monster, ground and bullet objects.
/// </summary>
enum ELayerDef
{
	ELD_SpaceShip = 8,
	ELD_Monster = 9,
	ELD_Ground = 10,
	ELD_Bullet = 13
}
