/*
 * Response data for an announcement fetch: a last-update string, regular and jackpot announcement
 * lists, and a maintenance flag stored as an int.
 */
using System.Collections.Generic;

class AnnouncementAPIResponse : APIResponse
{
    public string lastUpdate;
    public List<AnnouncementData> listAnnouncement;
    public List<JackpotAnnouncementData> listJackpotAnnouncement;
    public int isMaintenance;

    /// <summary>
    /// A freshly built response holds empty lists rather than null.
    /// </summary>
    public AnnouncementAPIResponse()
    {
        listAnnouncement = new List<AnnouncementData>();
        listJackpotAnnouncement = new List<JackpotAnnouncementData>();
    }
}
