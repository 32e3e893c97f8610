/// <summary>
/// Enemy roles numbered 0 and 1; eENEMY_JOB_NUM, value 2, counts them.
/// </summary>
public enum eENEMY_JOB_TYPE
{
	eENEMY_JOB_ATTACKER = 0,
	eENEMY_JOB_HEALER,

	eENEMY_JOB_NUM,
};
