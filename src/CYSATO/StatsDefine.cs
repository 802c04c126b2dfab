/*
 * Holds process-wide shared state as static fields: numeric counters that start at zero and WPF
 * TextBlock elements that are created when the type is initialized. No methods are declared, so
 * code elsewhere reads, increments and displays these values through the fields directly. Claymore
 * tracks eleven keys plus a KPM total. Each of the six other groups tracks left click, right
 * click, distance and APM, and pairs each value TextBlock with a TbTitle_ caption.
 */
using System.Windows.Controls;

namespace CYSATO
{
    /// <summary>
    /// Every field is static, so one copy is shared by the whole process. No locking is done here,
    /// and ++ on a field is not atomic, so callers that update a counter from several threads must
    /// coordinate those updates themselves.
    /// </summary>
    class StatsDefine // For Claymore module
    {
        /// <summary>
        /// The eleven Claymore key counters are int, so in the default unchecked context each wraps
        /// to a negative value after 2,147,483,647. The KPM counter below is long.
        /// </summary>
        public static int iClaymoreKey_Q = 0;
        public static int iClaymoreKey_W = 0;
        public static int iClaymoreKey_E = 0;
        public static int iClaymoreKey_R = 0;

        public static int iClaymoreKey_A = 0;
        public static int iClaymoreKey_S = 0;
        public static int iClaymoreKey_D = 0;
        public static int iClaymoreKey_F = 0;

        public static int iClaymoreKey_Shift = 0;
        public static int iClaymoreKey_Ctrl = 0;
        public static int iClaymoreKey_Space = 0;
        public static long iClaymoreKey_KPM = 0;

        /// <summary>
        /// Static initializers create these TextBlocks on the thread that runs the type
        /// initializer, normally the one that first touches StatsDefine. A WPF element belongs to
        /// that thread's Dispatcher, so a change made from any other thread must go through that
        /// Dispatcher or it throws InvalidOperationException.
        /// </summary>
        public static TextBlock TbClaymoreKey_Q = new TextBlock();
        public static TextBlock TbClaymoreKey_W = new TextBlock();
        public static TextBlock TbClaymoreKey_E = new TextBlock();
        public static TextBlock TbClaymoreKey_R = new TextBlock();
        public static TextBlock TbClaymoreKey_A = new TextBlock();
        public static TextBlock TbClaymoreKey_S = new TextBlock();
        public static TextBlock TbClaymoreKey_D = new TextBlock();
        public static TextBlock TbClaymoreKey_F = new TextBlock();
        public static TextBlock TbClaymoreKey_Shift = new TextBlock();
        public static TextBlock TbClaymoreKey_Ctrl = new TextBlock();
        public static TextBlock TbClaymoreKey_Space = new TextBlock();
        public static TextBlock TbClaymoreKey_KPM = new TextBlock();
        /// <summary>
        /// In the Claymore group, only the KPM value has a title TextBlock; the key counts have
        /// none here.
        /// </summary>
        public static TextBlock TbTitle_ClaymoreKey_KPM = new TextBlock();




        /// <summary>
        ///  For GladiusII module
        /// </summary>
        public static long iGladiusIIKey_LeftClick = 0;
        /// <summary>
        /// Unlike the Claymore key counts, every counter in this group and in the groups after it
        /// is long.
        /// </summary>
        public static long iGladiusIIKey_RightClick = 0;
        public static long iGladiusIIKey_Distance = 0;
        public static long iGladiusIIKey_APM = 0;

        /// <summary>
        /// Each field holds one element instance, and a WPF element can have only one parent at a
        /// time. Placing the same static TextBlock in a second panel throws until it is removed
        /// from the first.
        /// </summary>
        public static TextBlock TbGladiusIIKey_LeftClick = new TextBlock();
        public static TextBlock TbGladiusIIKey_RightClick = new TextBlock();
        public static TextBlock TbTitle_GladiusIIKey_LeftClick = new TextBlock();
        public static TextBlock TbTitle_GladiusIIKey_RightClick = new TextBlock();
        public static TextBlock TbGladiusIIKey_Distance = new TextBlock();
        public static TextBlock TbGladiusIIKey_APM = new TextBlock();
        public static TextBlock TbTitle_GladiusIIKey_Distance = new TextBlock();
        public static TextBlock TbTitle_GladiusIIKey_APM = new TextBlock();

        /// <summary>
        /// For GladiusIIOrigin module
        /// </summary>
        public static long iGladiusIIOriginKey_LeftClick = 0;
        /// <summary>
        /// This group has the same four counters as the GladiusII group but in separate fields, so
        /// the two groups' totals never mix.
        /// </summary>
        public static long iGladiusIIOriginKey_RightClick = 0;
        public static long iGladiusIIOriginKey_Distance = 0;
        public static long iGladiusIIOriginKey_APM = 0;

        public static TextBlock TbGladiusIIOriginKey_LeftClick = new TextBlock();
        public static TextBlock TbGladiusIIOriginKey_RightClick = new TextBlock();
        public static TextBlock TbTitle_GladiusIIOriginKey_LeftClick = new TextBlock();
        public static TextBlock TbTitle_GladiusIIOriginKey_RightClick = new TextBlock();
        public static TextBlock TbGladiusIIOriginKey_Distance = new TextBlock();
        public static TextBlock TbGladiusIIOriginKey_APM = new TextBlock();
        public static TextBlock TbTitle_GladiusIIOriginKey_Distance = new TextBlock();
        public static TextBlock TbTitle_GladiusIIOriginKey_APM = new TextBlock();

        /// <summary>
        /// For Pugio module
        /// </summary>
        public static long iPugioKey_LeftClick = 0;
        /// <summary>
        /// Pugio's counters stay at zero until code elsewhere changes them. Nothing here resets
        /// them, so a reset means assigning zero to each field.
        /// </summary>
        public static long iPugioKey_RightClick = 0;
        public static long iPugioKey_Distance = 0;
        public static long iPugioKey_APM = 0;

        public static TextBlock TbPugioKey_LeftClick = new TextBlock();
        public static TextBlock TbPugioKey_RightClick = new TextBlock();
        public static TextBlock TbTitle_PugioKey_LeftClick = new TextBlock();
        public static TextBlock TbTitle_PugioKey_RightClick = new TextBlock();
        public static TextBlock TbPugioKey_Distance = new TextBlock();
        public static TextBlock TbPugioKey_APM = new TextBlock();
        public static TextBlock TbTitle_PugioKey_Distance = new TextBlock();
        public static TextBlock TbTitle_PugioKey_APM = new TextBlock();

        /// <summary>
        /// For StrixImpact module
        /// </summary>
        public static long iStrixImpactKey_LeftClick = 0;
        public static long iStrixImpactKey_RightClick = 0;
        public static long iStrixImpactKey_Distance = 0;
        public static long iStrixImpactKey_APM = 0;

        public static TextBlock TbStrixImpactKey_LeftClick = new TextBlock();
        public static TextBlock TbStrixImpactKey_RightClick = new TextBlock();
        public static TextBlock TbTitle_StrixImpactKey_LeftClick = new TextBlock();
        public static TextBlock TbTitle_StrixImpactKey_RightClick = new TextBlock();
        public static TextBlock TbStrixImpactKey_Distance = new TextBlock();
        public static TextBlock TbStrixImpactKey_APM = new TextBlock();
        public static TextBlock TbTitle_StrixImpactKey_Distance = new TextBlock();
        public static TextBlock TbTitle_StrixImpactKey_APM = new TextBlock();

        /// <summary>
        /// For Evolve module
        /// </summary>
        public static long iEvolveKey_LeftClick = 0;
        /// <summary>
        /// Evolve follows the same pattern. Adding a module means adding another group of four
        /// longs and eight TextBlocks, because this class has no list or registry to update.
        /// </summary>
        public static long iEvolveKey_RightClick = 0;
        public static long iEvolveKey_Distance = 0;
        public static long iEvolveKey_APM = 0;

        public static TextBlock TbEvolveKey_LeftClick = new TextBlock();
        public static TextBlock TbEvolveKey_RightClick = new TextBlock();
        public static TextBlock TbTitle_EvolveKey_LeftClick = new TextBlock();
        public static TextBlock TbTitle_EvolveKey_RightClick = new TextBlock();
        public static TextBlock TbEvolveKey_Distance = new TextBlock();
        public static TextBlock TbEvolveKey_APM = new TextBlock();
        public static TextBlock TbTitle_EvolveKey_Distance = new TextBlock();
        public static TextBlock TbTitle_EvolveKey_APM = new TextBlock();

        /// <summary>
        /// For Spatha module
        /// </summary>
        public static long iSpathaKey_LeftClick = 0;
        public static long iSpathaKey_RightClick = 0;
        public static long iSpathaKey_Distance = 0;
        public static long iSpathaKey_APM = 0;

        /// <summary>
        /// Spatha's eight TextBlocks exist from type initialization onward, whether or not they are
        /// ever displayed.
        /// </summary>
        public static TextBlock TbSpathaKey_LeftClick = new TextBlock();
        public static TextBlock TbSpathaKey_RightClick = new TextBlock();
        public static TextBlock TbTitle_SpathaKey_LeftClick = new TextBlock();
        public static TextBlock TbTitle_SpathaKey_RightClick = new TextBlock();
        public static TextBlock TbSpathaKey_Distance = new TextBlock();
        public static TextBlock TbSpathaKey_APM = new TextBlock();
        public static TextBlock TbTitle_SpathaKey_Distance = new TextBlock();
        public static TextBlock TbTitle_SpathaKey_APM = new TextBlock();


    }
}
