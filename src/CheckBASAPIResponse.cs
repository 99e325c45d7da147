/*
 * Response data for the BAS check: a status, message and update flag, timing values, and mail,
 * achievement and tutorial status codes. It also carries the same announcement fields as the
 * announcement response.
 */
using System.Collections.Generic;

class CheckBASAPIResponse : APIResponse
{
    public int status;
    public string message;
    public int needUpdate;
    public string time;
    public long duration;
    public int statusMail;
    public int statusAchievement;
    public int statusTutorial;
    public int chipBagTimeRemaining;
    public string lastUpdate;
    public List<AnnouncementData> listAnnouncement;
    public List<JackpotAnnouncementData> listJackpotAnnouncement;
    public int isMaintenance;

    /// <summary>
    /// Starts both announcement lists empty so that a new response never holds null lists.
    /// </summary>
    public CheckBASAPIResponse()
    {
        listAnnouncement = new List<AnnouncementData>();
        listJackpotAnnouncement = new List<JackpotAnnouncementData>();
    }

}
