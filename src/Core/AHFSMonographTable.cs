/*
 * Lays out a table element (head, annotation, tgroup with colspec, thead and tbody rows of entry
 * cells) as fixed-width text rows for the plain-text rendering of a section. The constructor reads
 * the title, annotations, column specs and rows, and splits a total line width (the caller's
 * maxDisplayWidth, or 146) among the columns by their star ratios. GetTablePlainText writes a
 * replacedTable element with one row element per output line: the wrapped title, a blank line,
 * each table row, a dash rule after each header row, and the annotations. buildCellFromString lays
 * out one cell for one line and parks any text that did not fit in colLeftovers. GetTablePlainText
 * keeps emitting continuation lines until colLeftovers is empty, so the two share that dictionary
 * as state. The nested types hold per-column widths, per-row cells and per-cell attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace BrimeDex.DIF4.Core
{
     class AHFSMonographTable
    {
        string parentSectionID = string.Empty;

        string title = string.Empty;
        XmlNodeList annotationsNode = null;
        /// <summary>
        /// Keyed by colspec colname after token cleanup. A repeated colname makes Add throw.
        /// buildCellFromString looks cells up here by their colname and walks Values to lay out
        /// spanning cells.
        /// </summary>
        Dictionary<string, tableColumn> tableCols = new Dictionary<string, tableColumn>();
        List<tableRow> tableRows = new List<tableRow>();
        /// <summary>
        /// Overflow text per cell colname that is still to be printed for the current table row.
        /// Filled by buildCellFromString and drained by GetTablePlainText before the next row
        /// starts.
        /// </summary>
        Dictionary<string, string> colLeftovers = new Dictionary<string, string>();
        string plainTextResult = string.Empty;

        /// <summary>
        /// Total characters per output line; title, blank, rule and annotation rows are padded to
        /// exactly this width.
        /// </summary>
        internal int tableDefaultWidth = 0;

        internal AHFSMonographTable(string parentSectionID, XmlNode xmlTable, int maxDisplayWidth)
        {
            XmlNode table_title = xmlTable.SelectSingleNode("./head");
            annotationsNode = xmlTable.SelectNodes("./annotation");

            if(table_title != null)
            {
                title = table_title.InnerText;
            }

            // setup default column info

            this.parentSectionID = parentSectionID;

            // Zero or a negative width falls back to the fixed default below.
            if (maxDisplayWidth > 0)
            {
                tableDefaultWidth = maxDisplayWidth;
            }
            else
            {
                // this is the default value, based on tests done against our whole monograph corpus
                //
                tableDefaultWidth = 146;
            }

            // get column widths and column ids. compile list..

            XmlNodeList innerNodes = xmlTable.SelectNodes("./tgroup/colspec");
            string colSpecColWidth = string.Empty;

            // Each colspec contributes the floor of its star width (at least 1), and zero or unparsable widths
            // count as 1. For example, "1*","2*","1*" give 4 units; at width 146 a unit is 146/4 =
            // 36, so the columns are 36, 72 and 36 characters. The 2 spare characters are lost to
            // integer division.
            int totalWidthRatioUnits = 0;

            foreach (XmlNode colNode in innerNodes)
            {
                XmlNode attrNode = colNode.SelectSingleNode("@colwidth");

                if (attrNode != null)
                {
                    colSpecColWidth = attrNode.Value;
                }

                double thisWidthRatio = 0;

                double.TryParse(colSpecColWidth.Replace("*", ""), out thisWidthRatio);

                if (thisWidthRatio == 0)
                {
                    thisWidthRatio = 1;
                }

                totalWidthRatioUnits += Math.Max(1, System.Convert.ToInt32(Math.Floor(thisWidthRatio)));
            }

            // Integer division, so the table needs at least one colspec, or this divides by zero.
            // With 3 units and width 100 each unit is 33 characters.
            int colWidthRatio = (this.tableDefaultWidth / totalWidthRatioUnits);

            foreach (XmlNode colNode in innerNodes)
            {
                // Every colspec needs a colname attribute, or reading Value on the missing node
                // throws.
                string colWidthID = AHFSMonographTable.preProcessPlainText(colNode.SelectSingleNode("@colname").Value);

                // Every column receives the same per-unit width; tableColumn multiplies it by that
                // column's own ratio.
                tableCols.Add(key: colWidthID, value: new tableColumn(xmlColumn: colNode, tableColCount: innerNodes.Count, colRatio: colWidthRatio));
            }

            // inner nodes from the header rows. should be <row> with <entry/>s inside
            int rowCount = 0;
            // Header rows are numbered first and body rows continue the count. Two header rows and
            // three body rows get ids 1 to 5.
            foreach(XmlNode tr in xmlTable.SelectNodes("./tgroup/thead/row"))
            {
                rowCount++;
                tableRows.Add(new tableRow(xmlRow: tr, rowID: rowCount, isHeaderRow: true));
            }

            foreach (XmlNode tr in xmlTable.SelectNodes("./tgroup/tbody/row"))
            {
                rowCount++;
                tableRows.Add(new tableRow(xmlRow: tr, rowID: rowCount));
            }
        }

        /// <summary>
        /// One entry per para of each annotation, in document order, with token cleanup applied.
        /// SelectNodes gives an empty list when there are no annotations, so the usual result is an
        /// empty array rather than null.
        /// </summary>
        internal string[] getAnnotations()
        {
            List<string> result = new List<string>();
            if (this.annotationsNode != null)
            {
                foreach (XmlNode annote in this.annotationsNode)
                {
                    XmlNodeList paras = annote.SelectNodes("./para");
                    if (paras != null)
                    {
                        foreach (XmlNode para in paras)
                        {
                            result.Add(item: AHFSMonographTable.preProcessPlainText(para.InnerText));
                        }
                    }
                }
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Returns the replacedTable element of a new XmlDocument, so the caller must import it
        /// before inserting it elsewhere, as adjustTablesForPlainText does.
        /// </summary>
        internal XmlNode GetTablePlainText()
        {
            string result = string.Empty;
            string rowResult = string.Empty;
            XmlDocument retVal = new XmlDocument();
            StringBuilder builder = new StringBuilder();

            using (System.IO.StringWriter writer = new System.IO.StringWriter(builder))
            {
                using (System.Xml.XmlWriter xWriter = System.Xml.XmlWriter.Create(writer))
                {
                    xWriter.WriteStartElement("replacedTable");

                    // The title is wrapped at the last space at or before index tableDefaultWidth,
                    // and that space is dropped. At width 10, "Dosage for adults" has a space at
                    // index 10, so the title becomes "Dosage for" and "adults", each padded to 10.
                    string remainingTitle = title.ToString();
                    int titleLength = remainingTitle.Length;

                    // write out title
                    while (titleLength > this.tableDefaultWidth)
                    {
                        int breakIndex = this.tableDefaultWidth;
                        while (remainingTitle.Substring(breakIndex, 1) != " ") { breakIndex--; }
                        xWriter.WriteElementString("row", remainingTitle.Substring(0,breakIndex).PadRight( this.tableDefaultWidth, ' '));
                        remainingTitle = remainingTitle.Substring(breakIndex + 1);
                        titleLength = remainingTitle.Length;
                    }
                    xWriter.WriteElementString("row", remainingTitle.PadRight(this.tableDefaultWidth, ' '));

                    // write empty row after title
                    xWriter.WriteElementString("row", string.Empty.PadRight(this.tableDefaultWidth, ' '));

                    // Each table row yields one line built from the full cell text, followed by
                    // continuation lines for as long as any cell has text left in colLeftovers.
                    foreach (tableRow TR in this.tableRows)
                    {
                        rowResult = string.Empty;

                        foreach (tableCell TD in TR.tableCells)
                        {
                            rowResult += buildCellFromString(TD, TD.cellText);
                        }

                        xWriter.WriteElementString("row", rowResult);

                        rowResult = string.Empty;

                        // In each pass, a cell with leftovers takes them out of the dictionary
                        // before buildCellFromString runs, so the cell can add a fresh remainder
                        // without a duplicate key. The loop ends when no cell adds one.
                        while (this.colLeftovers.Count > 0)
                        {
                            rowResult = string.Empty;
                            foreach (tableCell TD in TR.tableCells)
                            {
                                string strLeftover = string.Empty;
                                if (this.colLeftovers.ContainsKey(TD.cellID))
                                {
                                    strLeftover = this.colLeftovers[TD.cellID];
                                    this.colLeftovers.Remove(TD.cellID);
                                }
                                else
                                {
                                    // Cells that are already finished get a blank string of their
                                    // column width, so later cells in the line keep their
                                    // horizontal position.
                                    strLeftover = string.Empty.PadRight(this.tableCols[TD.cellID].widthInCharacters);
                                }
                                rowResult += buildCellFromString(TD, strLeftover);
                            }
                            xWriter.WriteElementString("row", rowResult);
                            rowResult = string.Empty;
                        }

                        // if this is a header row, we need to draw a line after it
                        if (TR.isHeaderRow == true)
                        {
                            // The rule separates the header rows from the body and spans the full
                            // table width.
                            xWriter.WriteElementString("row", string.Empty.PadRight(this.tableDefaultWidth, '-'));
                        }
                    }

                    string[] annoteStrings = getAnnotations();
                    string aString = string.Empty;
                    // Annotations are preceded by one blank row, and each paragraph is wrapped at
                    // spaces and followed by a blank row.
                    if ((annoteStrings != null) && (annoteStrings.Length > 0))
                    {
                        xWriter.WriteElementString("row", string.Empty.PadRight(this.tableDefaultWidth, ' '));

                        foreach (string s in annoteStrings)
                        {
                            aString = s;
                            titleLength = aString.Length;

                            while (titleLength > this.tableDefaultWidth + 1)
                            {
                                int breakIndex = this.tableDefaultWidth + 1;
                                while (aString.Substring(breakIndex, 1) != " ") { breakIndex--; }
                                xWriter.WriteElementString("row", aString.Substring(0, breakIndex).PadRight(this.tableDefaultWidth, ' '));
                                aString = aString.Substring(breakIndex + 1);
                                titleLength = aString.Length;
                            }
                            xWriter.WriteElementString("row", aString.PadRight(this.tableDefaultWidth, ' '));

                            // write empty row after title
                            xWriter.WriteElementString("row", string.Empty.PadRight(this.tableDefaultWidth, ' '));
                        }
                    }

                    xWriter.WriteEndElement();
                }
            }

            // Blank rows contain only spaces. Without preserved whitespace, LoadXml would drop
            // them as insignificant whitespace and the empty lines would vanish.
            retVal.PreserveWhitespace = true;
            retVal.LoadXml(builder.ToString());

            return retVal.SelectSingleNode("replacedTable");
        }

        /// <summary>
        /// Holds one colspec's name and width. The width is floor of the star ratio (at least 1)
        /// times the shared unit; "2*" with a unit of 36 gives 72 characters, and an empty or
        /// unparsable colwidth counts as 1.
        /// </summary>
        class tableColumn
        {
            string colID;
            string colWidth = string.Empty;
            string colName;
            int colWidthInChars = 0;

            internal tableColumn(XmlNode xmlColumn, int tableColCount, int colRatio)
            {
                XmlNode colNum = xmlColumn.SelectSingleNode("@colnum");

                if (colNum != null)
                {
                    colID = colNum.Value;
                }

                XmlNode cWidth = xmlColumn.SelectSingleNode("@colwidth");

                if (cWidth != null)
                {
                    colWidth = cWidth.Value;
                }

                XmlNode cName = xmlColumn.SelectSingleNode("@colname");

                if (cName != null)
                {
                    colName = cName.Value;
                }

                double colWRatio = 0;

                double.TryParse(colWidth.Replace("*", ""), out colWRatio);

                if (colWRatio == 0)
                {
                    colWRatio = 1;
                }

                this.colWidthInChars = System.Convert.ToInt32(Math.Max(1, Math.Floor(colWRatio)) * colRatio);
            }

            internal int widthInCharacters { get { return this.colWidthInChars; } }
            internal string name { get { return this.colName; } }
        }

        /// <summary>
        /// Turns each entry of the row into a tableCell, keeping their order; that order is the
        /// left-to-right order of the output line.
        /// </summary>
        class tableRow
        {
            internal bool isHeaderRow = false;

            XmlNode xmlRow;
            int rowID = 0;
            internal List<tableCell> tableCells = new List<tableCell>();

            internal tableRow(XmlNode xmlRow, int rowID, bool isHeaderRow = false)
            {
                this.isHeaderRow = isHeaderRow;

                this.xmlRow = xmlRow;
                this.rowID = rowID;

                int entryCount = 0;
                foreach(XmlNode e in xmlRow.SelectNodes("entry"))
                {
                    entryCount++;
                    tableCells.Add(new tableCell(xmlCell: e));
                }
            }
        }

        /// <summary>
        /// One entry of a row. cellID is the raw colname, which must be present, since reading
        /// Value on a missing attribute throws. namest and nameend, when present, mark a cell
        /// spanning several columns.
        /// </summary>
        class tableCell
        {
            internal string cellID;
            internal int lineCount;
            internal string columnStart = string.Empty;
            internal string columnEnd = string.Empty;
            internal string alignment = string.Empty;
            internal int colWidth;
            internal string cellText = string.Empty;

            internal tableCell(XmlNode xmlCell)
            {
                this.cellID = xmlCell.SelectSingleNode("@colname").Value;

                XmlNode attrAlign = xmlCell.SelectSingleNode("@align");
                if (attrAlign != null)
                {
                    this.alignment = attrAlign.Value;
                }

                XmlNodeList cellPara = xmlCell.SelectNodes("para");
                // Paragraphs are joined with Environment.NewLine, and lineCount counts the
                // separators, so three paras give lineCount 2.
                for (int i = 0; i <= cellPara.Count - 1; i++)
                {
                    this.cellText += AHFSMonographTable.preProcessPlainText(cellPara[i].InnerText);
                    if (i < cellPara.Count - 1)
                    {
                        cellText = this.cellText + Environment.NewLine;
                        this.lineCount++;
                    }
                }

                XmlNode nameColBegin = xmlCell.SelectSingleNode("@namest");
                if(nameColBegin != null)
                {
                    this.columnStart = nameColBegin.Value;
                }

                XmlNode nameColEnd = xmlCell.SelectSingleNode("@nameend");
                if (nameColEnd != null)
                {
                    this.columnEnd = nameColEnd.Value;
                }
            }
        }

        /// <summary>
        /// Returns the text of one cell for the current output line and stores any text that did
        /// not fit in colLeftovers under the cell's colname. A cell without namest is cut and
        /// aligned within its own column. A cell with namest is laid out across the columns from
        /// namest to nameend.
        /// </summary>
        private string buildCellFromString(tableCell cell, string cellTextRemaining)
        {
            string result = string.Empty;
            char fillerChar = ' ';

            int curTableColWidth = this.tableCols[cell.cellID].widthInCharacters;

            // Spanning cell: text fills the namest column first. Once the text runs out, the
            // widths of the following columns build up as blank filler, which is written when
            // nameend is reached. Text still left after nameend goes to colLeftovers.
            if (string.IsNullOrEmpty(cell.columnStart) == false)
            {
                // more than one column, need to write to multiple columns
                string fillerString = string.Empty;
                bool isPadded = false;

                foreach (tableColumn COL in this.tableCols.Values)
                {
                    bool stringPadded = false;
                    int thisColWidth = COL.widthInCharacters;

                    if (COL.name == cell.columnStart)
                    {
                        if (cellTextRemaining.Length > curTableColWidth)
                        {
                            // column size smaller than string size
                            result += cellTextRemaining.Substring(0, thisColWidth);
                            cellTextRemaining = cellTextRemaining.Substring(thisColWidth);
                        }
                        else
                        {
                            // column size sufficient, time to pad things out
                            result += cellTextRemaining.PadRight(curTableColWidth, fillerChar);
                            isPadded = true;
                            cellTextRemaining = string.Empty;
                        }
                        stringPadded = true;
                    }
                    if (COL.name == cell.columnEnd)
                    {
                        if (cellTextRemaining.Length > thisColWidth)
                        {
                            // column size smaller than string size
                            result += cellTextRemaining.Substring(0, thisColWidth);
                            cellTextRemaining = cellTextRemaining.Substring(thisColWidth);

                            // we may need to flush out the remainder.
                            if (cellTextRemaining.Length > 0)
                            {
                                this.colLeftovers.Add(key: cell.cellID, value: cellTextRemaining);
                            }
                            stringPadded = true;
                            break;
                        }
                        else
                        {
                            // colspec is end, string is not as long as column width. add filler then add extra spaces without overflow
                            string fillerString2 = string.Empty.PadRight(thisColWidth, fillerChar);

                            // Writes the remaining text, then the filler gathered from the middle
                            // columns, then the rest of the nameend column. With 20 filler
                            // characters, an end width of 10 and no text left, this adds 30
                            // spaces.
                            result = result + cellTextRemaining + fillerString + fillerString2.Substring(cellTextRemaining.Length);

                            // reset all the stuff
                            isPadded = false;
                            stringPadded = true;
                            break;
                        }
                    }

                    if (stringPadded == false)
                    {
                        if (isPadded)
                        {
                            // current column is in a padded state. we still need to crank out some space chars here
                            fillerString = fillerString + string.Empty.PadRight(thisColWidth, fillerChar);
                        }
                        else
                        {
                            if (cellTextRemaining.Length > thisColWidth)
                            {
                                // column size smaller than string size
                                result += cellTextRemaining.Substring(0, thisColWidth);
                                cellTextRemaining = cellTextRemaining.Substring(thisColWidth);
                            }
                            else
                            {
                                // column size sufficient, time to pad things out
                                result += cellTextRemaining.PadRight(thisColWidth, fillerChar);
                                cellTextRemaining = string.Empty;
                                isPadded = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // all other columns. gravy.
                string outputChunk = string.Empty;

                // Only one chunk is cut per call; the rest goes to colLeftovers and is printed on
                // the next line, so the while loop never runs a second time.
                if (cellTextRemaining.Length > curTableColWidth)
                {
                    // more text than we can increase column width by, we have to split into multiple rows

                    int tailLength = cellTextRemaining.Length;
                    while (tailLength > curTableColWidth)
                    {
                        int iCt = curTableColWidth;
                        // Scans back from index width to the last space. The space stays at the
                        // head of the remainder. At width 10, "take with food daily" splits into
                        // "take with" and " food daily".
                        while (cellTextRemaining.Substring(iCt, 1) != " ") 
                        {
                            iCt--;
                            // When no space is found before index 0, the chunk is cut hard at the
                            // full column width.
                            if (iCt == 0)
                            {
                                iCt = curTableColWidth;
                                break;
                            }
                        }
                        outputChunk = cellTextRemaining.Substring(0, iCt);
                        cellTextRemaining = cellTextRemaining.Substring(iCt);
                        tailLength = cellTextRemaining.Length;

                        if (cellTextRemaining.Length <= 0)
                        {
                            break;
                        }

                        // uses colLeftovers to see if we need to render another row
                        this.colLeftovers.Add(key: cell.cellID, value: cellTextRemaining);
                        break;
                    }
                }
                else
                {
                    outputChunk = cellTextRemaining;
                }

                if ((cell.alignment == string.Empty) || (cell.alignment == "left"))
                {
                    result += outputChunk.PadRight(curTableColWidth, fillerChar);
                }
                else if (cell.alignment == "center")
                {
                    // Odd leftover space goes to the right. At width 10, "abc" gets 3 spaces
                    // before it and 4 after.
                    double difference = ((double)curTableColWidth - (double)outputChunk.Length) / 2;
                    int startPad = Convert.ToInt32(Math.Floor(difference));
                    int endPad = Convert.ToInt32(Math.Ceiling(difference));

                    result += string.Empty.PadLeft(startPad, fillerChar);
                    result += outputChunk;
                    result += string.Empty.PadRight(endPad, fillerChar);
                }
                else if (cell.alignment == "right")
                {
                    result += outputChunk.PadLeft(curTableColWidth, fillerChar);
                }
            }
            return result;
        }

        /// <summary>
        /// Applied to colspec names, annotation paragraphs and cell paragraphs. It maps the same
        /// tokens and entities as AHFSMonographSection.preProcessPlainText, so table text matches
        /// body text.
        /// </summary>
        private static string preProcessPlainText(string inputString)
        {
            string result = string.Empty;

            inputString = inputString.Replace("(degrees)", "degrees");
            inputString = inputString.Replace("(1/2)", "1/2");
            inputString = inputString.Replace("(1/4)", "1/4");
            inputString = inputString.Replace("(+/-)", "+-");
            inputString = inputString.Replace("(dagger)", "+");
            inputString = inputString.Replace("(infin)", "~");
            inputString = inputString.Replace("(alpha)", "alpha");
            inputString = inputString.Replace("(beta)", "beta");
            inputString = inputString.Replace("(delta)", "delta");
            inputString = inputString.Replace("(epsilon)", "epsilon");
            inputString = inputString.Replace("(gamma)", "gamma");
            inputString = inputString.Replace("(kappa)", "kappa");
            inputString = inputString.Replace("(lambda)", "lambda");
            inputString = inputString.Replace("(sigma)", "sigma");
            inputString = inputString.Replace("(mu)", "micro");
            inputString = inputString.Replace("(omega)", "omega");
            inputString = inputString.Replace("(aalpha)", "Alpha");
            inputString = inputString.Replace("(bbeta)", "Beta");
            inputString = inputString.Replace("(ddagger)", "++");
            inputString = inputString.Replace("(ddelta)", "Delta");
            inputString = inputString.Replace("(eepsilon)", "Epsilon");
            inputString = inputString.Replace("(ggamma)", "Gamma");
            inputString = inputString.Replace("(kkappa)", "Kappa");
            inputString = inputString.Replace("(llambda)", "Lambda");
            inputString = inputString.Replace("(ssigma)", "Sigma");
            inputString = inputString.Replace("(mmu)", "Micro");
            inputString = inputString.Replace("(oomega)", "Omega");
            inputString = inputString.Replace("(c)", "(CR)");
            inputString = inputString.Replace("(*)", "*");

            inputString = inputString.Replace("&apos;", "'");
            inputString = inputString.Replace("&gt;", ">");
            inputString = inputString.Replace("&lt;", "<");
            // "&amp;" comes after "&lt;" and "&gt;", so an escaped entity is decoded only once.
            inputString = inputString.Replace("&amp;", "&");
            inputString = inputString.Replace("&nbsp;", " ");

            return inputString;
        }
    }
}
