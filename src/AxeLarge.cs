/// <summary>
/// The large axe: it swings and kills as the axe does; its prefab sets a wider, slower swing.
/// </summary>
public class AxeLarge : AxeControl 
{
}
