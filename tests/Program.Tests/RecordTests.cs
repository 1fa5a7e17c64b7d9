/*
 * Checks the user-record upload against a local RecordSheet server, and the private splitting of
 * long JSON records. The upload test picks a free port and points the RECORD_URL preference at it.
 * It then saves two high scores and submits the uploader twice, while the server writes one JSON
 * file named after the user id.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class RecordTests : World
    {
        [Fact]
        public void UploadStoresBothHighScoresWithTheirCountsUnderAnIdThatStaysOnTheNextUpload()
        {
            // Binding to port 0 and stopping again yields a free port number for the server.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string sheet = Path.Combine(data, "sheet");
            using var stop = new CancellationTokenSource();
            _ = RecordSheet.Serve(port, sheet, stop.Token);
            PlayerPrefs.SetString("RECORD_URL", $"http://127.0.0.1:{port}/");
            Scenes.RecordUploader(Scenes.Make("Canvas").transform);
            BundlePackage.userRecord.highscoreList.Add(new HighScoreData { rootFileName = "Song A", score = 912345, playCount = 3, clearCount = 2, failCount = 1 });
            BundlePackage.userRecord.highscoreList.Add(new HighScoreData { rootFileName = "Song B", score = 700000, playCount = 5, clearCount = 5 });
            BundlePackage.userRecord.Save();

            Input("GoogleSheetManager.UploadUserRecord");
            Host.Idle();
            // One file, named after USER_ID, holds both rows with their play, clear and fail
            // counts; a missing failCount reads as 0.
            string file = Assert.Single(Directory.GetFiles(sheet));
            Assert.Equal(PlayerPrefs.GetString("USER_ID") + ".json", Path.GetFileName(file));
            var rows = JsonNode.Parse(File.ReadAllText(file))["rowList"].AsArray();
            Assert.Equal(new[] { "Song A 912345 3/2/1", "Song B 700000 5/5/0" },
                rows.Select(row => $"{row["rootFileName"]} {row["score"]} {row["playCount"]}/{row["clearCount"]}/{row["failCount"]}"));

            // After the file is deleted, the second upload must recreate the same name, which
            // shows the id kept in USER_ID is reused.
            File.Delete(file);
            Input("GoogleSheetManager.UploadUserRecord");
            Host.Idle();
            stop.Cancel();
            Assert.Equal(file, Assert.Single(Directory.GetFiles(sheet)));
        }

        [Fact]
        public void ARecordLongerThan4500IsCutInPiecesOf4500ThatJoinBackToTheWhole()
        {
            var record = new Lordetra.UserRecord();
            for (int i = 0; i < 80; i++)
                record.highscoreList.Add(new HighScoreData { rootFileName = "Song " + i, score = i });
            string json = JsonUtility.ToJson(record);

            // SplitCount is private, so it is called by reflection with a piece length of 4500.
            var pieces = (string[])typeof(GoogleSheetManager).GetMethod("SplitCount", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { json, 4500 });

            Assert.True(json.Length > 9000);
            // Every piece but the last is 4500 long. For example, a length of 9100 gives 9100 /
            // 4500 + 1 = 3 pieces.
            Assert.Equal(json.Length / 4500 + 1, pieces.Length);
            Assert.All(pieces.SkipLast(1), piece => Assert.Equal(4500, piece.Length));
            Assert.Equal(json, string.Concat(pieces));
        }
    }
}
