using System;
using MemberShipServer;

public class cAppFunction
{
    /// <summary>
    /// Text shown for an error code the scanner returns.
    /// </summary>
    public string DeviceError(ref int iError)
    {
        if (gv.iLanguage == 1)
            return "지문스캐너 오류 : " + Convert.ToString(iError);
        else
            return "Finger print scanner error : " + Convert.ToString(iError);
    }

    /// <summary>
    /// The finger ID after the highest one a member has.
    /// </summary>
    public int GetNewFingerID()
    {
        int iFingerID = 0;
        for (int i = 0; i < gv.iUserTotal; i++)
            iFingerID = Math.Max(iFingerID, Convert.ToInt32(gv.sUserFingerID[i]));
        return iFingerID + 1;
    }

    /// <summary>
    /// Returns false when a member already has the ID.
    /// </summary>
    public bool CheckMemberShipIDDuplicated(string sMemberShipID)
    {
        for (int i = 0; i < gv.iUserTotal; i++)
            if (gv.sUserMemberShipID[i] == sMemberShipID)
                return false;
        return true;
    }

    /// <summary>
    /// Licence check of the program. Its logic is not in these files, so it answers not valid and the
    /// program runs as the demo.
    /// </summary>
    public bool CheckProgramPassword()
    {
        return false;
    }
}
