/// <summary>
/// Holds one set of item and upgrade stats, each value kept in a GCryptValue wrapper behind a
/// property. Every property getter and setter first creates its wrapper when the field is null, so
/// a fresh LJStatus has no wrappers until a property is touched. zero builds an instance with every
/// property set to zero. The + operator adds two instances field by field into a new one, so stats
/// from several sources combine by summing.
/// </summary>
public class LJStatus
{
	//Item
	private GCryptValue<float> cvMagnetTime;
	public GCryptValue<float> cvSuperStarRate;
	public GCryptValue<float> cvGiantTime;
	public GCryptValue<float> cvShadowTime;
	public GCryptValue<float> cvShieldTime;
	public GCryptValue<float> cvScoreRate;
	public GCryptValue<float> cvGoldRate;
	public GCryptValue<float> cvExpRate;
	public GCryptValue<float> cvChangeItemTime;
	public GCryptValue<float> cvSpringTime;

	//Upgrade
	public GCryptValue<int> cvJumpNormalFloor;
	public GCryptValue<int> cvJumpSuperFloor;
	public GCryptValue<int> cvJumpMegaFloor;
	public GCryptValue<int> cvJumpSuperGold;
	public GCryptValue<float> cvJumpMegaGoldRate;
	public GCryptValue<int> cvObstacleIgnore;
	public GCryptValue<int> cvShieldPassive;
	public GCryptValue<float> cvFeverTime;

    /// <summary>
    /// Each of these properties follows one pattern: create the wrapper if it is missing, then read
    /// or write its value. A read therefore allocates too, and because LJStatus is a class the new
    /// wrapper stays on the instance.
    /// </summary>
    public int jumpNormalFloor { get { if (cvJumpNormalFloor == null) { cvJumpNormalFloor = new GCryptValue<int>(); } return cvJumpNormalFloor.value; } set { if (cvJumpNormalFloor == null) { cvJumpNormalFloor = new GCryptValue<int>(); } cvJumpNormalFloor.value = value; } }
    public int jumpSuperFloor { get { if (cvJumpSuperFloor == null) { cvJumpSuperFloor = new GCryptValue<int>(); } return cvJumpSuperFloor.value; } set { if (cvJumpSuperFloor == null) { cvJumpSuperFloor = new GCryptValue<int>(); } cvJumpSuperFloor.value = value; } }
    public int jumpMegaFloor { get { if (cvJumpMegaFloor == null) { cvJumpMegaFloor = new GCryptValue<int>(); } return cvJumpMegaFloor.value; } set { if (cvJumpMegaFloor == null) { cvJumpMegaFloor = new GCryptValue<int>(); } cvJumpMegaFloor.value = value; } }
    public int jumpSuperGold { get { if (cvJumpSuperGold == null) { cvJumpSuperGold = new GCryptValue<int>(); } return cvJumpSuperGold.value; } set { if (cvJumpSuperGold == null) { cvJumpSuperGold = new GCryptValue<int>(); } cvJumpSuperGold.value = value; } }
    public int obstacleIgnore { get { if (cvObstacleIgnore == null) { cvObstacleIgnore = new GCryptValue<int>(); } return cvObstacleIgnore.value; } set { if (cvObstacleIgnore == null) { cvObstacleIgnore = new GCryptValue<int>(); } cvObstacleIgnore.value = value; } }
    public int shieldPassive { get { if (cvShieldPassive == null) { cvShieldPassive = new GCryptValue<int>(); } return cvShieldPassive.value; } set { if (cvShieldPassive == null) { cvShieldPassive = new GCryptValue<int>(); } cvShieldPassive.value = value; } }

    public float magnetTime { get { if (cvMagnetTime == null) { cvMagnetTime = new GCryptValue<float>(); } return cvMagnetTime.value; } set { if (cvMagnetTime == null) { cvMagnetTime = new GCryptValue<float>(); } cvMagnetTime.value = value; } }
    public float superStarRate { get { if (cvSuperStarRate == null) { cvSuperStarRate = new GCryptValue<float>(); } return cvSuperStarRate.value; } set { if (cvSuperStarRate == null) { cvSuperStarRate = new GCryptValue<float>(); } cvSuperStarRate.value = value; } }
    public float giantTime { get { if (cvGiantTime == null) { cvGiantTime = new GCryptValue<float>(); } return cvGiantTime.value; } set { if (cvGiantTime == null) { cvGiantTime = new GCryptValue<float>(); } cvGiantTime.value = value; } }
    public float shadowTime { get { if (cvShadowTime == null) { cvShadowTime = new GCryptValue<float>(); } return cvShadowTime.value; } set { if (cvShadowTime == null) { cvShadowTime = new GCryptValue<float>(); } cvShadowTime.value = value; } }
    public float shieldTime { get { if (cvShieldTime == null) { cvShieldTime = new GCryptValue<float>(); } return cvShieldTime.value; } set { if (cvShieldTime == null) { cvShieldTime = new GCryptValue<float>(); } cvShieldTime.value = value; } }
    public float scoreRate { get { if (cvScoreRate == null) { cvScoreRate = new GCryptValue<float>(); } return cvScoreRate.value; } set { if (cvScoreRate == null) { cvScoreRate = new GCryptValue<float>(); } cvScoreRate.value = value; } }
    public float goldRate { get { if (cvGoldRate == null) { cvGoldRate = new GCryptValue<float>(); } return cvGoldRate.value; } set { if (cvGoldRate == null) { cvGoldRate = new GCryptValue<float>(); } cvGoldRate.value = value; } }
    public float expRate { get { if (cvExpRate == null) { cvExpRate = new GCryptValue<float>(); } return cvExpRate.value; } set { if (cvExpRate == null) { cvExpRate = new GCryptValue<float>(); } cvExpRate.value = value; } }
    public float changeItemTime { get { if (cvChangeItemTime == null) { cvChangeItemTime = new GCryptValue<float>(); } return cvChangeItemTime.value; } set { if (cvChangeItemTime == null) { cvChangeItemTime = new GCryptValue<float>(); } cvChangeItemTime.value = value; } }
    public float springTime { get { if (cvSpringTime == null) { cvSpringTime = new GCryptValue<float>(); } return cvSpringTime.value; } set { if (cvSpringTime == null) { cvSpringTime = new GCryptValue<float>(); } cvSpringTime.value = value; } }
    public float jumpMegaGoldRate { get { if (cvJumpMegaGoldRate == null) { cvJumpMegaGoldRate = new GCryptValue<float>(); } return cvJumpMegaGoldRate.value; } set { if (cvJumpMegaGoldRate == null) { cvJumpMegaGoldRate = new GCryptValue<float>(); } cvJumpMegaGoldRate.value = value; } }
    public float feverTime { get { if (cvFeverTime == null) { cvFeverTime = new GCryptValue<float>(); } return cvFeverTime.value; } set { if (cvFeverTime == null) { cvFeverTime = new GCryptValue<float>(); } cvFeverTime.value = value; } }

    /// <summary>
    /// Returns a new instance on every call, so callers may change it without affecting anyone
    /// else's. Unlike new LJStatus(), all 18 wrappers are created here because every property is
    /// set.
    /// </summary>
    public static LJStatus zero
    {
        get
        {
            return new LJStatus()
            {
                magnetTime = 0f,
                superStarRate = 0f,
                giantTime = 0f,
                shadowTime = 0f,
                shieldTime = 0f,
                scoreRate = 0f,
                goldRate = 0f,
                expRate = 0f,
                changeItemTime = 0f,
                springTime = 0f,
                jumpNormalFloor = 0,
                jumpSuperFloor = 0,
                jumpMegaFloor = 0,
                jumpSuperGold = 0,
                jumpMegaGoldRate = 0f,
                obstacleIgnore = 0,
                shieldPassive = 0,
                feverTime = 0f
            };
        }
    }

    /// <summary>
    /// Builds a new LJStatus and leaves both operands' values unchanged, though reading them
    /// creates any missing wrappers. For example, goldRate 0.1 plus 0.2 gives about 0.3, and
    /// jumpNormalFloor 2 plus 3 gives 5. Int sums use the default unchecked context, so they wrap
    /// on overflow, and a null operand throws NullReferenceException.
    /// </summary>
    public static LJStatus operator +(LJStatus lhs, LJStatus rhs)
    {
        // Lists the same 18 properties as zero; a property added to the class but left out here
        // stays without a wrapper in every sum.
        return new LJStatus()
        {
            magnetTime = lhs.magnetTime + rhs.magnetTime,
            superStarRate = lhs.superStarRate + rhs.superStarRate,
            giantTime = lhs.giantTime + rhs.giantTime,
            shadowTime = lhs.shadowTime + rhs.shadowTime,
            shieldTime = lhs.shieldTime + rhs.shieldTime,
            scoreRate = lhs.scoreRate + rhs.scoreRate,
            goldRate = lhs.goldRate + rhs.goldRate,
            expRate = lhs.expRate + rhs.expRate,
            changeItemTime = lhs.changeItemTime + rhs.changeItemTime,
            springTime = lhs.springTime + rhs.springTime,
            jumpNormalFloor = lhs.jumpNormalFloor + rhs.jumpNormalFloor,
            jumpSuperFloor = lhs.jumpSuperFloor + rhs.jumpSuperFloor,
            jumpMegaFloor = lhs.jumpMegaFloor + rhs.jumpMegaFloor,
            jumpSuperGold = lhs.jumpSuperGold + rhs.jumpSuperGold,
            jumpMegaGoldRate = lhs.jumpMegaGoldRate + rhs.jumpMegaGoldRate,
            obstacleIgnore = lhs.obstacleIgnore + rhs.obstacleIgnore,
            shieldPassive = lhs.shieldPassive + rhs.shieldPassive,
            feverTime = lhs.feverTime + rhs.feverTime
        };
    }
}
