/// <summary>
/// The hostage as the NPC manager registers it. All of its behaviour is in NPCController, so a
/// lookup for NPCController finds this same component.
/// </summary>
public class NPCStateMachine : NPCController
{
}
