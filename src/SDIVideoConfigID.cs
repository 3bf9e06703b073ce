/*
 * Numbers the video configurations with fixed values carried in SDIVIDEOCONFIG.id;
 * ConfigIDToString shows UNKNOWN and MAX by their enum names.
 */
namespace Sony.RaldaVo.Decklink
{

/////////////////////////////////////////////////////////////////////////
// _SDIVideoConfigID
/////////////////////////////////////////////////////////////////////////
public enum SDIVideoConfigID
{
    UNKNOWN = 0,
    SD_NTSC = 1,
    SD_PAL = 2,
    SD_NTSC_DV = 3,
    SD_PAL_DV = 4,
    HD_1080_NTSCi = 5,
    HD_1080_PALi = 6,
    MAX = 7
}

} // namespace Sony.Raldavo
