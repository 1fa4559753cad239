/*
 * Holds one page margin, a record id limited to the left, right, top or bottom margin ids plus a
 * size, and writes it as a 12-byte record: a 16-bit id, a 16-bit length of 8, then the size as an
 * 8-byte double.
 */
using System;
using System.IO;
using System.Text;
using DataDynamics.SpreadBuilder.Printing;
using Localizer;

namespace DataDynamics.SpreadBuilder.Printing
{
    /// <summary>
    /// <p>
    /// Writes a page margin record.
    /// </p>
    /// </summary>
    internal class PageMargin
    {

        private BiffFunctionIds recordID;

        private double margin;

        public PageMargin(BiffFunctionIds marginRecordID)
        {
            // Assigning through the property makes the constructor apply the same check, so an
            // instance never holds another id.
            MarginRecordId = marginRecordID;
        }


        public BiffFunctionIds MarginRecordId
        {
            get
            {
                return recordID;
            }
            set
            {
                if (value != BiffFunctionIds.PageMargins_Left &&
                    value != BiffFunctionIds.PageMargins_Right &&
                    value != BiffFunctionIds.PageMargins_Top &&
                    value != BiffFunctionIds.PageMargins_Bottom)
                {
                    // The reported parameter name is the constructor's, even when the setter is
                    // called directly.
                    throw new ArgumentException(ResourceStrings.GetString("INVALIDMARGINRECORD", "Invalid margin record identifier."),
                        "marginRecordID");
                }

                this.recordID = value;
            }
        }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        /// <value>The margin.</value>
        public double MarginSize
        {
            get
            {
                return margin;
            }
            set
            {
                // No range check: any double, including negative or NaN, is written unchanged.
                margin = value;
            }
        }

        /// <summary>
        /// Adds the record to the specified binary writer.
        /// </summary>
        /// <param name="binWriter">The bin writer.</param>
        public void Write(BinaryWriter binWriter)
        {
            binWriter.Write((Int16)recordID);
            // Length of the data that follows, which is the 8 bytes of the double.
            binWriter.Write((Int16)8);
            binWriter.Write((double)margin);
        }

    }
}
