using System;


namespace GartaTec
{
    /// <summary>
    /// Image names paired with ids: the Dtmf entry goes with id 0 and the Mcb entry with id 1.
    /// Change each name together with its id.
    /// </summary>
    public static class DemoDownloadDataImages
    {
        public static string DtmfImage = "whiteMex";
        public static string McbImage = "GreenMex";
        public static int DtmfImageId = 0;
        public static int McbImageId = 1;
    }
    public class DemoDownLoadData
    {
        public string Name;
        public string CtName;
        public string PbxID;
        public string PrgTyp;
        public string CtID;
        public string image;
        public int imageid;

        /// <summary>
        /// Needs at least four parts: display text, PbxID, PrgTyp and CtID.
        /// </summary>
        public DemoDownLoadData(string[] itemParts)
        {
            PbxID = itemParts[1];
            PrgTyp = itemParts[2];
            CtID = itemParts[3];

            String[] foo = itemParts[0].Trim().Split(' ');
            CtName = "";
            Name = itemParts[0].Trim();
            image = DemoDownloadDataImages.DtmfImage;
            imageid = DemoDownloadDataImages.DtmfImageId;
            // With three or more space-separated words, e.g. "A B Standalone", the third word is
            // CtName and Name is "A B". Any CtName not starting with "Standalone" switches to the
            // Mcb image.
            if (foo.Length > 2)
            {
                CtName = foo[2];
                Name = foo[0].Trim() + " " + foo[1].Trim();
                if (!CtName.StartsWith("Standalone"))
                {
                    image = DemoDownloadDataImages.McbImage;
                    imageid = DemoDownloadDataImages.McbImageId;
                }
            }
        }
    }
}
