using System;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using MemberShipServer;

/// <summary>
/// Member database of the program: the SQLite file DataBase\MemberShip.db beside it, made on first use.
/// </summary>
public class cMdbFunction
{
    /// <summary>
    /// Each call opens a new connection and creates the tables if they are missing. The caller owns
    /// the connection and must dispose it.
    /// </summary>
    SqliteConnection Connect()
    {
        SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(Path.Combine(Application.StartupPath, "DataBase"), "MemberShip.db"));
        con.Open();
        using (SqliteCommand cmd = new SqliteCommand("CREATE TABLE IF NOT EXISTS Setup (PosName TEXT);"
            + "CREATE TABLE IF NOT EXISTS Member (MemberShipID TEXT PRIMARY KEY, FingerID INTEGER, FingerNum INTEGER,"
            + " Name TEXT, ResidentNumber TEXT, MobilePhone TEXT, Address TEXT, Gender TEXT)", con))
            cmd.ExecuteNonQuery();
        return con;
    }

    public void Database_ReadSetup()
    {
        using (SqliteConnection con = Connect())
        using (SqliteCommand cmd = new SqliteCommand("SELECT PosName FROM Setup", con))
            gv.sPosName = Convert.ToString(cmd.ExecuteScalar());
    }

    public void Database_WriteSetup()
    {
        using (SqliteConnection con = Connect())
        using (SqliteCommand cmd = new SqliteCommand("DELETE FROM Setup; INSERT INTO Setup (PosName) VALUES (@PosName)", con))
        {
            cmd.Parameters.AddWithValue("@PosName", gv.sPosName);
            cmd.ExecuteNonQuery();
        }
    }

    public void Database_GetUserList()
    {
        // The total is reset first, so reading the list again replaces it instead of appending.
        // The gv arrays must be large enough for every row, or the loop throws.
        gv.iUserTotal = 0;
        using (SqliteConnection con = Connect())
        using (SqliteCommand cmd = new SqliteCommand("SELECT MemberShipID, FingerID, FingerNum, Name, ResidentNumber, MobilePhone, Address, Gender FROM Member ORDER BY FingerID", con))
        using (SqliteDataReader dr = cmd.ExecuteReader())
            while (dr.Read())
            {
                gv.sUserMemberShipID[gv.iUserTotal] = Convert.ToString(dr[0]);
                gv.sUserFingerID[gv.iUserTotal] = Convert.ToString(dr[1]);
                gv.sUserFingerNum[gv.iUserTotal] = Convert.ToString(dr[2]);
                gv.sUserName[gv.iUserTotal] = Convert.ToString(dr[3]);
                gv.sUserResidentNumber[gv.iUserTotal] = Convert.ToString(dr[4]);
                gv.sUserMobilePhone[gv.iUserTotal] = Convert.ToString(dr[5]);
                gv.sUserAddress[gv.iUserTotal] = Convert.ToString(dr[6]);
                gv.sUserGender[gv.iUserTotal] = Convert.ToString(dr[7]);
                // The index advances only after all eight fields of the row have been stored.
                gv.iUserTotal = gv.iUserTotal + 1;
            }
    }

    /// <summary>
    /// Stores member i of the gv arrays; false when the database refuses it.
    /// </summary>
    public bool Database_AddiUserIndex(int i)
    {
        try
        {
            using (SqliteConnection con = Connect())
            using (SqliteCommand cmd = new SqliteCommand("INSERT INTO Member (MemberShipID, FingerID, FingerNum, Name, ResidentNumber, MobilePhone, Address, Gender)"
                + " VALUES (@MemberShipID, @FingerID, @FingerNum, @Name, @ResidentNumber, @MobilePhone, @Address, @Gender)", con))
            {
                cmd.Parameters.AddWithValue("@MemberShipID", gv.sUserMemberShipID[i]);
                // A FingerID or FingerNum that is not numeric throws here. The catch below handles
                // only SqliteException, so that error reaches the caller.
                cmd.Parameters.AddWithValue("@FingerID", Convert.ToInt32(gv.sUserFingerID[i]));
                cmd.Parameters.AddWithValue("@FingerNum", Convert.ToInt32(gv.sUserFingerNum[i]));
                cmd.Parameters.AddWithValue("@Name", gv.sUserName[i]);
                cmd.Parameters.AddWithValue("@ResidentNumber", gv.sUserResidentNumber[i]);
                cmd.Parameters.AddWithValue("@MobilePhone", gv.sUserMobilePhone[i]);
                cmd.Parameters.AddWithValue("@Address", gv.sUserAddress[i]);
                cmd.Parameters.AddWithValue("@Gender", gv.sUserGender[i]);
                // A duplicate MemberShipID breaks the primary key and throws SqliteException,
                // which makes this method return false.
                return cmd.ExecuteNonQuery() == 1;
            }
        }
        catch (SqliteException)
        {
            return false;
        }
    }
}
