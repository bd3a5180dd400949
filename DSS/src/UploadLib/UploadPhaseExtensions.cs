/*
 * Gives each upload phase a share of a 100-point scale, and sums the shares of lower phases to
 * find where a given phase starts.
 */
using System;

namespace DSS.UploadLib
{
    public static class UploadPhaseExtensions
    {
        /// <summary>
        /// Backup, CopyToUploadCache and OriginalFileDelete share 50, 45 and 5, which sum to 100.
        /// None, Complete and any other value give 0.
        /// </summary>
        public static double GetPhasePercent(this UploadPhase downloadPhase)
        {
            double percent = 0;
            switch( downloadPhase )
            {
            case UploadPhase.None:
                percent = 0;
                break;
            case UploadPhase.Backup:
                percent = 50;
                break;
            case UploadPhase.CopyToUploadCache:
                percent = 45;
                break;
            case UploadPhase.OriginalFileDelete:
                percent = 5;
                break;
            case UploadPhase.Complete:
                percent = 0;
                break;
            }//switch

            return percent;
        }

        /// <summary>
        /// Enum.GetValues returns phases in ascending value order. The loop adds the share of each
        /// phase below the given one and stops at the first phase that is not lower.
        /// </summary>
        public static double GetStartPercent(this UploadPhase downloadPhase)
        {
            double startPercent = 0;
            foreach(UploadPhase phase in Enum.GetValues( typeof( UploadPhase ) ) )
            {
                if (phase >= downloadPhase)
                {
                    break;
                }

                startPercent += phase.GetPhasePercent();
            }

            return startPercent;
        }
    }
}
