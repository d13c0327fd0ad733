using UnityEngine;

// Token: 0x020004FE RID: 1278
public class SnakeTailTrigger : MonoBehaviour
{
	// Token: 0x04002760 RID: 10080
	public SnakeBossTail tail;
}
