/*
 * Builds effect content files for every .params file in a source folder. It parses parameter and
 * technique lines, packs them with the matching .vert and .frag GLSL into an MGFX blob, and wraps
 * that blob in an XNB container in the output folder. BuildMgfx assigns constant registers while
 * parsing, and the per-stage register totals decide which constant buffers exist and how large
 * they are. WriteShader, WriteParameter and the technique loop then write their sections in a
 * fixed order. The body is built first so its hash key can be computed before the header goes in
 * front of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace EffectBuilder
{
    /// <summary>
    /// Writes each effect of a folder as a MonoGame 3.8.3 DesktopGL .xnb: an MGFX (version 10)
    /// blob holding GLSL shaders, in place of the effect compiler, which needs Windows.
    /// An effect NAME is NAME.vert, NAME.frag and NAME.params; each line of the .params is
    /// "technique NAME" or "NAME KIND STAGE [SAMPLER ADDRESS]": KIND matrix, float, int, vec3,
    /// vec4 or texture; STAGE vs or ps. Constants take registers of vs_uniforms_vec4 or
    /// ps_uniforms_vec4 in the order listed (a matrix four, anything else one); a texture feeds
    /// the pixel shader's sampler SAMPLER with Wrap or Clamp addressing.
    /// </summary>
    class Program
    {
        /// <summary>
        /// One parsed .params line. Index is its position among all parameters, and buffers and
        /// samplers refer to it by that number. Register, the first vec4 slot in its stage's
        /// uniform array, is set only for non-textures.
        /// </summary>
        class Parameter
        {
            public string Name, Kind, Stage, Sampler, Address;
            public int Index, Register;
        }

        static int Main(string[] args)
        {
            // A wrong argument count returns 1 before any folder is created.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: EffectBuilder SOURCE_DIR OUTPUT_DIR");
                return 1;
            }
            Directory.CreateDirectory(args[1]);
            // A missing .vert or .frag makes ReadAllText throw and stops the run, and .xnb files
            // written before that point remain.
            foreach (string file in Directory.GetFiles(args[0], "*.params"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                string stem = Path.Combine(args[0], name);
                byte[] blob = BuildMgfx(File.ReadAllLines(file), File.ReadAllText(stem + ".vert"), File.ReadAllText(stem + ".frag"));
                File.WriteAllBytes(Path.Combine(args[1], name + ".xnb"), WrapXnb(blob));
            }
            return 0;
        }

        static byte[] BuildMgfx(string[] lines, string vertex, string pixel)
        {
            List<Parameter> parameters = new List<Parameter>();
            List<string> techniques = new List<string>();
            // Running vec4 register count per stage. Each constant takes the current count as its
            // Register, and the count then grows.
            Dictionary<string, int> registers = new Dictionary<string, int> { { "vs", 0 }, { "ps", 0 } };
            foreach (string line in lines)
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines whose first word starts with # are skipped.
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                if (words[0] == "technique")
                {
                    techniques.Add(words[1]);
                    continue;
                }
                // Index counts every parameter, textures included. Lines "world matrix vs", "tint
                // vec4 ps", "tex texture ps s0 wrap" get Index 0, 1 and 2.
                Parameter p = new Parameter { Name = words[0], Kind = words[1], Stage = words[2], Index = parameters.Count };
                if (p.Kind == "texture")
                {
                    p.Sampler = words[3];
                    p.Address = words[4];
                }
                else
                {
                    // "world matrix vs" followed by "view matrix vs" gives registers 0 and 4 and
                    // leaves vs at 8. A stage name other than vs or ps throws
                    // KeyNotFoundException.
                    p.Register = registers[p.Stage];
                    registers[p.Stage] += p.Kind == "matrix" ? 4 : 1;
                }
                parameters.Add(p);
            }

            // Constant buffers: one a stage that has constants.
            List<string> buffers = new[] { "vs", "ps" }.Where(stage => registers[stage] > 0).ToList();
            // A stage with no constants gets no buffer, so buffers.IndexOf returns -1 for it and
            // WriteShader records no buffer for that shader.
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write(buffers.Count);
            foreach (string stage in buffers)
            {
                List<Parameter> constants = parameters.Where(p => p.Stage == stage && p.Kind != "texture").ToList();
                w.Write(stage + "_uniforms_vec4");
                // Buffer size in bytes is registers times 16, one vec4 of four floats per
                // register, so 8 vs registers give 128. Each constant is then listed by its
                // parameter Index with the byte offset Register*16.
                w.Write((short)(registers[stage] * 16));
                w.Write(constants.Count);
                foreach (Parameter p in constants)
                {
                    w.Write(p.Index);
                    w.Write((ushort)(p.Register * 16));
                }
            }

            // Vertex shader first, then pixel shader. The vertex shader gets an empty texture
            // list, so every texture parameter binds to the pixel shader.
            w.Write(2);
            WriteShader(w, true, vertex, new List<Parameter>(), buffers.IndexOf("vs"));
            WriteShader(w, false, pixel, parameters.Where(p => p.Kind == "texture").ToList(), buffers.IndexOf("ps"));

            w.Write(parameters.Count);
            foreach (Parameter p in parameters)
                WriteParameter(w, p);

            w.Write(techniques.Count);
            foreach (string technique in techniques)
            {
                w.Write(technique);
                // After the name come a zero annotation count, one pass named P0 with zero
                // annotations, shader indexes 0 and 1 for the two shaders written above, and three
                // false flags for the state blocks.
                w.Write(0);
                w.Write(1);
                w.Write("P0");
                w.Write(0);
                w.Write(0);
                w.Write(1);
                w.Write(false);
                w.Write(false);
                w.Write(false);
            }
            w.Write(Encoding.ASCII.GetBytes("MGFX"));
            byte[] content = body.ToArray();

            MemoryStream result = new MemoryStream();
            w = new BinaryWriter(result);
            // The header follows the body so the key can cover it: the magic text, version byte 10
            // and a zero byte, then the 32-bit key.
            w.Write(Encoding.ASCII.GetBytes("MGFX"));
            w.Write((byte)10);
            w.Write((byte)0);
            // The runtime caches effects by this key, so it is a hash of the body.
            int key = unchecked((int)2166136261);
            // Each body byte is folded in by XOR and then a multiply wrapping in 32 bits, so
            // effects with different content get different keys in practice.
            foreach (byte b in content)
                key = unchecked((key ^ b) * 16777619);
            w.Write(key);
            w.Write(content);
            return result.ToArray();
        }

        static void WriteShader(BinaryWriter w, bool isVertex, string glsl, List<Parameter> textures, int buffer)
        {
            w.Write(isVertex);
            // Encoding.ASCII replaces any non-ASCII character in the GLSL with '?'.
            byte[] text = Encoding.ASCII.GetBytes(glsl);
            w.Write(text.Length);
            w.Write(text);

            w.Write((byte)textures.Count);
            for (int i = 0; i < textures.Count; i++)
            {
                // "clamp" gives 1 and any other Address gives 0, written three times for the three
                // addressing axes. Texture i uses slot i for both sampler and texture, so the
                // order in the .params file sets the units.
                byte address = (byte)(textures[i].Address == "clamp" ? 1 : 0);
                w.Write((byte)0);
                w.Write((byte)i);
                w.Write((byte)i);
                w.Write(true);
                w.Write(address);
                w.Write(address);
                w.Write(address);
                w.Write(new byte[4]);
                w.Write((byte)0);
                w.Write(4);
                w.Write(0);
                w.Write(0f);
                w.Write(textures[i].Sampler);
                // The parameter Index links this sampler back to its entry in the parameter list.
                w.Write((byte)textures[i].Index);
            }

            // A shader whose stage has no constants writes a zero count in place of a buffer
            // index.
            if (buffer < 0)
                w.Write((byte)0);
            else
            {
                w.Write((byte)1);
                w.Write((byte)buffer);
            }

            // Vertex attributes by name: position, color, texCoord, normal.
            List<(string, byte)> attributes = new List<(string, byte)>();
            if (isVertex)
            {
                string[] usages = { "position", "color", "texCoord", "normal" };
                for (int u = 0; u < usages.Length; u++)
                {
                    // Only the exact text "attribute vec4 NAME;" matches, so "attribute vec2
                    // texCoord;" is not found. The usage number is the position in the list, for
                    // example 2 for texCoord, and the pixel shader lists none.
                    if (glsl.Contains("attribute vec4 " + usages[u] + ";"))
                        attributes.Add((usages[u], (byte)u));
                }
            }
            w.Write((byte)attributes.Count);
            foreach ((string name, byte usage) in attributes)
            {
                w.Write(name);
                w.Write(usage);
                w.Write((byte)0);
                w.Write((short)0);
            }
        }

        static void WriteParameter(BinaryWriter w, Parameter p)
        {
            // class (0 Scalar, 1 Vector, 2 Matrix, 3 Object), type (2 Int32, 3 Single, 7 Texture2D),
            // rows, columns.
            byte[] shape;
            // vec3, for example, is a Vector of Single with 1 row and 3 columns. An unknown kind
            // throws InvalidDataException, which Main does not catch, so the whole run stops.
            switch (p.Kind)
            {
                case "matrix": shape = new byte[] { 2, 3, 4, 4 }; break;
                case "vec4": shape = new byte[] { 1, 3, 1, 4 }; break;
                case "vec3": shape = new byte[] { 1, 3, 1, 3 }; break;
                case "int": shape = new byte[] { 0, 2, 1, 1 }; break;
                case "float": shape = new byte[] { 0, 3, 1, 1 }; break;
                case "texture": shape = new byte[] { 3, 7, 0, 0 }; break;
                default: throw new InvalidDataException("unknown kind " + p.Kind);
            }
            w.Write(shape[0]);
            w.Write(shape[1]);
            w.Write(p.Name);
            // After the name come an empty string and a zero count, then rows and columns, then
            // two more zero counts.
            w.Write("");
            w.Write(0);
            w.Write(shape[2]);
            w.Write(shape[3]);
            w.Write(0);
            w.Write(0);
            if (p.Kind != "texture")
            {
                // Non-texture parameters carry rows times columns zero floats as initial data, 16
                // for a matrix and 3 for a vec3. Textures carry none.
                for (int i = 0; i < shape[2] * shape[3]; i++)
                    w.Write(0f);
            }
        }

        static byte[] WrapXnb(byte[] blob)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            // One type reader, MonoGame's EffectReader with version 0, and no shared resources.
            // The primary object then names reader 1, since 0 stands for null, and is followed by
            // the blob's length and bytes.
            w.Write7BitEncodedInt(1);
            w.Write("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework");
            w.Write(0);
            w.Write7BitEncodedInt(0);
            w.Write7BitEncodedInt(1);
            w.Write(blob.Length);
            w.Write(blob);
            byte[] content = body.ToArray();

            MemoryStream result = new MemoryStream();
            w = new BinaryWriter(result);
            // The header is the magic text, format version 5 and flags 0, then the total file
            // size. That size is the 10 header bytes (4 + 1 + 1 + 4) plus the content.
            w.Write(Encoding.ASCII.GetBytes("XNBd"));
            w.Write((byte)5);
            w.Write((byte)0);
            w.Write(10 + content.Length);
            w.Write(content);
            return result.ToArray();
        }
    }
}
