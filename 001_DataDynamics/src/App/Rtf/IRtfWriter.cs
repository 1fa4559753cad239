/*
 * Declares the calls through which content is handed to an RTF writer: character and paragraph
 * formats, characters and paragraph ends, font, style and colour entries, page settings, table
 * structure and pictures.
 */
namespace App.Rtf
{
    internal interface IRtfWriter
    {
        void SyncCharFormat(App.Documents.Formatting.CharFormat charFormat);
        void SyncParaFormat(App.Documents.Formatting.ParaFormat paragraphFormat);
        void ExternalInsertChar(char ch);
        void ExternalEndParagraph();
        /// <summary>
        /// Each Merge call hands back through destIndex the index that the merged entry has in the
        /// writer's own table.
        /// </summary>
        void ExternalMergeFont(App.Documents.Formatting.FontEntry fontEntry, out int destIndex);
        void ExternalMergeStyle(string styleName, int styleID, App.Documents.Formatting.ParaFormat 
            paraFormat, out int destIndex);
        void ExternalMergeColor(System.Drawing.Color color, out int destIndex);
        void SetDefaultTabWidth(int val);
        void SetWidowCtrl(bool val);
        void SetLeftMargin(int val);
        void SetRightMargin(int val);
        void SetPaperWidth(int val);
        void SetPaperHeight(int val);
        /// <summary>
        /// Tables come as start, row, cell and end calls; one overload also passes the ReportTable
        /// being written.
        /// </summary>
        void ExternalTableStart();
        void ExternalTableStart(App.Documents.Formatting.ReportTable table);
        void ExternalInsertTableRow(App.Documents.Formatting.BoxStyle row);
        void ExternalTableRowEnd();
        void ExternalInsertTableCell(App.Documents.Formatting.TableCell cell);
        void ExternalTableCellEnd();
        void ExternalTableEnd();
        void InsertPicture(System.Drawing.Image image, ImageState pictInfo);
    }
}
