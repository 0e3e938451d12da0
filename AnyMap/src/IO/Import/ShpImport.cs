using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using AnyMap.Intermediate;
using AnyMap.IO.MetaModel;

namespace AnyMap.IO.Import
{
    /// <summary>
    /// Reads ESRI polygon shapefiles, each with the .dbf table of the same name, into one
    /// MetaProject. Shape and polygon IDs run from 0 across all listed files.
    /// </summary>
    public sealed class ShpImport : EventDispatcherContainer
    {
        private const int SHP_FILE_CODE = 9994;
        private const int SHP_HEADER_LENGTH = 100;
        private const int SHAPE_TYPE_NULL = 0;
        private const int SHAPE_TYPE_POLYGON = 5;

        private Collection<string> Files = new Collection<string>();
        private MetaProject MProject;
        private int CurrentShapeId;
        private int CurrentPolygonId;

        public void AddSHPFileToList(string Path)
        {
            Files.Add(Path);
        }

        /// <summary>
        /// Throws when a file is not a shapefile or holds records other than polygons.
        /// </summary>
        public void StartParsing(EventDispatcher EventDispatcher)
        {
            SetEventDispatcher(EventDispatcher);
            MProject = new MetaProject();
            CurrentShapeId = 0;
            CurrentPolygonId = 0;

            EventDispatcher.RaiseProjectProgressStart("Reading shapefiles", 0, Files.Count);
            for (int i = 0; i < Files.Count; i++)
            {
                ParseFile(Files[i], i);
            }
        }

        public MetaProject GetMetaProject()
        {
            return MProject;
        }

        private void ParseFile(string ShpPath, int FileNum)
        {
            using (BinaryReader Reader = new BinaryReader(File.OpenRead(ShpPath)))
            {
                Stream Stream = Reader.BaseStream;
                if (Stream.Length < SHP_HEADER_LENGTH || ReadBigEndianInt32(Reader) != SHP_FILE_CODE)
                {
                    throw new Exception("File \"" + ShpPath + "\" is not an ESRI shapefile");
                }
                // The file length is counted in 16-bit words.
                Stream.Position = 24;
                long FileLength = Math.Min(2L * ReadBigEndianInt32(Reader), Stream.Length);

                object[][] Rows = ReadDbf(Path.ChangeExtension(ShpPath, ".dbf"));

                Stream.Position = SHP_HEADER_LENGTH;
                int RecordNum = 0;
                while (Stream.Position < FileLength)
                {
                    // Record header: number and content length in 16-bit words, big-endian.
                    ReadBigEndianInt32(Reader);
                    int ContentLength = ReadBigEndianInt32(Reader);
                    long ContentEnd = Stream.Position + 2L * ContentLength;
                    int ShapeType = Reader.ReadInt32();
                    // A null record has no geometry; its .dbf row is skipped with it.
                    if (ShapeType == SHAPE_TYPE_POLYGON)
                    {
                        MetaShape Shape = ReadPolygonRecord(Reader);
                        Shape.Data = Rows[RecordNum];
                        MProject.AddShape(Shape);
                    }
                    else if (ShapeType != SHAPE_TYPE_NULL)
                    {
                        throw new Exception("File \"" + ShpPath + "\" holds shapes of type " + ShapeType + "; only polygons (type 5) can be imported");
                    }
                    Stream.Position = ContentEnd;
                    RecordNum++;
                    EventDispatcher.RaiseProgressState(FileNum, 0, Rows.Length, RecordNum);
                }
            }
        }

        /// <summary>
        /// One MetaPolygon per part. The ring's closing repeat of its first point is left out,
        /// since the builders close rings themselves.
        /// </summary>
        private MetaShape ReadPolygonRecord(BinaryReader Reader)
        {
            MetaShape Shape = new MetaShape(CurrentShapeId++);

            // Bounding box of the record, not needed: MetaPolygon keeps its own bounds.
            Reader.BaseStream.Position += 32;
            int NumParts = Reader.ReadInt32();
            int NumPoints = Reader.ReadInt32();
            int[] Parts = new int[NumParts];
            for (int i = 0; i < NumParts; i++)
            {
                Parts[i] = Reader.ReadInt32();
            }
            double[] X = new double[NumPoints];
            double[] Y = new double[NumPoints];
            for (int i = 0; i < NumPoints; i++)
            {
                X[i] = Reader.ReadDouble();
                Y[i] = Reader.ReadDouble();
            }

            for (int Part = 0; Part < NumParts; Part++)
            {
                int First = Parts[Part];
                int Last = (Part + 1 < NumParts ? Parts[Part + 1] : NumPoints) - 1;
                while (Last > First && X[Last] == X[First] && Y[Last] == Y[First])
                {
                    Last--;
                }

                MetaPolygon Polygon = new MetaPolygon(CurrentPolygonId++);
                for (int i = First; i <= Last; i++)
                {
                    MetaPoint Point = new MetaPoint(i - First, X[i], Y[i]);
                    if (Polygon.AddPoint(Point))
                    {
                        MProject.Coordinator.AddPoint(Point, Polygon);
                    }
                }
                Polygon.Init();
                Shape.AddPolygon(Polygon);
            }
            return Shape;
        }

        /// <summary>
        /// Returns each record's field values, trimmed, and fills the project's DataFormat with
        /// the field names by position.
        /// </summary>
        private object[][] ReadDbf(string DbfPath)
        {
            using (BinaryReader Reader = new BinaryReader(File.OpenRead(DbfPath)))
            {
                Stream Stream = Reader.BaseStream;
                Stream.Position = 4;
                int RecordCount = Reader.ReadInt32();
                int HeaderLength = Reader.ReadInt16();
                int RecordLength = Reader.ReadInt16();

                // Field descriptors of 32 bytes follow from byte 32 up to the 0x0D terminator.
                Collection<int> FieldLengths = new Collection<int>();
                Stream.Position = 32;
                byte[] Descriptor = Reader.ReadBytes(32);
                while (Descriptor.Length == 32 && Descriptor[0] != 0x0D)
                {
                    string Name = Encoding.ASCII.GetString(Descriptor, 0, 11).Split('\0')[0].Trim();
                    MProject.DataFormat[FieldLengths.Count] = Name;
                    FieldLengths.Add(Descriptor[16]);
                    Descriptor = Reader.ReadBytes(32);
                }

                object[][] Rows = new object[RecordCount][];
                Stream.Position = HeaderLength;
                for (int i = 0; i < RecordCount; i++)
                {
                    byte[] Record = Reader.ReadBytes(RecordLength);
                    // The first byte of a record is its deletion flag.
                    int Offset = 1;
                    Rows[i] = new object[FieldLengths.Count];
                    for (int j = 0; j < FieldLengths.Count; j++)
                    {
                        Rows[i][j] = Encoding.Default.GetString(Record, Offset, FieldLengths[j]).Trim();
                        Offset += FieldLengths[j];
                    }
                }
                return Rows;
            }
        }

        private static int ReadBigEndianInt32(BinaryReader Reader)
        {
            byte[] Bytes = Reader.ReadBytes(4);
            return (Bytes[0] << 24) | (Bytes[1] << 16) | (Bytes[2] << 8) | Bytes[3];
        }
    }
}
