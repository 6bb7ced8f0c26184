/*
 * Feeds DB_Word hand-made CSV bytes to check parsing. The header is dropped, CRLF and LF both end
 * rows, a full-width comma becomes a comma, quotes are stripped and ＠ reads as empty. getData is
 * indexed by row position, not by id.
 */
using System.Text;
using Xunit;

public class DatabaseTests
{
    [Fact]
    public void the_csv_reader_skips_the_header_splits_crlf_or_lf_rows_restores_commas_and_counts_rows_by_position()
    {
        DB_Word db = new DB_Word();
        db.init(Encoding.UTF8.GetBytes("id,text\r\n0,zero\r\n1,one，two\r\n7,\"seven\"\r\n3,＠\r\n"));
        Assert.Equal(4, db.getDataCount());
        Assert.Equal("zero", db.getData(0).m_text);
        Assert.Equal("one,two", db.getData(1).m_text);
        Assert.Equal("seven", db.getData(2).m_text);
        Assert.Equal(7, db.getData(2).m_id);
        Assert.Equal("", db.getData(3).m_text);

        DB_Word lf = new DB_Word();
        lf.init(Encoding.UTF8.GetBytes("id,text\n0,zero\n1,one\n"));
        Assert.Equal(2, lf.getDataCount());
        Assert.Equal("one", lf.getData(1).m_text);
    }
}
