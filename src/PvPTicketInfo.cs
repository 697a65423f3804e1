/*
 * Holds a PvP ticket count and its last refresh time; Init fills both from settings and the clock.
 */
using System;

public class PvPTicketInfo
{
    public int _ticketCnt;
    public string _ticketRefreshTime;

    public PvPTicketInfo()
    {
    }

    public DateTime TicketRefreshTime
    {
        get
        {
            // Parses with the current culture, matching Init's ToString, so the culture must not
            // change between saving and reading.
            return DateTime.Parse (_ticketRefreshTime);
        }
    }

    public void Init()
    {
        _ticketCnt = SettingMgr.Instance._settingData._pvpData._ticketMaxCnt;
        _ticketRefreshTime = DateTime.Now.ToString ();
    }
}
