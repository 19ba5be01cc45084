/// <summary>
/// Names each battle phase, from START through the turns to WON or LOST.
/// </summary>
public enum BattleState { START, PLAYERTURN, TENTACLETURN1, TENTACLETURN2 ,ENEMYTURN, WON, LOST }
