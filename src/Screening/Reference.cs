using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using System;
using System.Data;
using System.Text;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Class representing a Reference
    /// </summary>
    public sealed class Reference
    {
        /// <summary>
        /// Code type under which reference_type_id is looked up to fill ReferenceTypeCode.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 182;
        

        internal Reference(DataRow row)
        {
            ReferenceID = Utils.GetInt32(row, "reference_id");
            ReferenceTypeID = Utils.GetInt32(row, "reference_type_id");
            // Resolved once, when the row is read, and stored, unlike the section code, which is
            // looked up on each read.
            ReferenceTypeCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, ReferenceTypeID.ToString());

            Title = Utils.GetString(row, "title");
            Author = Utils.GetString(row, "author");
            Name = Utils.GetString(row, "name");
            IssueDate = Utils.GetString(row, "issue_date");
            Volume = Utils.GetString(row, "volume");
            Issue = Utils.GetString(row, "issue");
            Page = Utils.GetString(row, "page");
            PubMedID = Utils.GetString(row, "pubmed_id");
            URLText = Utils.GetString(row, "url_text");
        }

        /// <summary>
        /// Gets the title of the Reference
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the author of the Reference
        /// </summary>
        public string Author { get; private set; }

        /// <summary>
        /// Gets the name of the Reference
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the issue date of the Reference
        /// </summary>
        public string IssueDate { get; private set; }

        /// <summary>
        /// Gets the volume of the Reference
        /// </summary>
        public string Volume { get; private set; }

        /// <summary>
        /// Gets the page of the Reference
        /// </summary>
        public string Page { get; private set; }

        /// <summary>
        /// Gets the PubMed Id of the Reference
        /// </summary>
        public string PubMedID { get; private set; }

        /// <summary>
        /// Gets the URL Text of the Reference
        /// </summary>
        public string URLText { get; private set; }

        /// <summary>
        /// Gets the Reference Id
        /// </summary>
        public int ReferenceID { get; private set; }

        /// <summary>
        /// Gets the Reference Type Id
        /// </summary>
        public int ReferenceTypeID { get; private set; }

        /// <summary>
        /// Gets the Reference Type code
        /// </summary>
        public GALRITIXCode ReferenceTypeCode { get; private set; }

        /// <summary>
        /// Gets the Issue of the Reference
        /// </summary>
        public string Issue { get; private set; }
    }
}
