uniform vec4 vs_uniforms_vec4[22];
uniform vec4 posFixup;
attribute vec4 position;
attribute vec4 normal;
attribute vec4 texCoord;
varying vec2 uv;
varying vec2 waterUv;
varying vec4 weights;
varying vec4 light;

void main()
{
    mat4 world = mat4(vs_uniforms_vec4[0], vs_uniforms_vec4[1], vs_uniforms_vec4[2], vs_uniforms_vec4[3]);
    mat4 view = mat4(vs_uniforms_vec4[4], vs_uniforms_vec4[5], vs_uniforms_vec4[6], vs_uniforms_vec4[7]);
    mat4 projection = mat4(vs_uniforms_vec4[8], vs_uniforms_vec4[9], vs_uniforms_vec4[10], vs_uniforms_vec4[11]);
    gl_Position = position * world * view * projection;

    // Time runs 0 to 1, so whole-number speeds make the water wrap without a jump.
    uv = texCoord.xy * vec2(vs_uniforms_vec4[13].x, vs_uniforms_vec4[14].x);
    waterUv = uv + vs_uniforms_vec4[12].x * vec2(20.0, 10.0);

    // Water lowest, then dirt, grass and snow, each fading into the next.
    float h = clamp((position.y - vs_uniforms_vec4[15].x) / max(vs_uniforms_vec4[16].x - vs_uniforms_vec4[15].x, 1.0), 0.0, 1.0);
    vec4 w = clamp(1.0 - abs(vec4(h) - vec4(0.0, 0.35, 0.65, 1.0)) / vec4(0.3, 0.25, 0.25, 0.3), 0.0, 1.0);
    weights = w / max(w.x + w.y + w.z + w.w, 0.001);

    // LightDirection is the way the light travels: faces turned against it are lit.
    vec3 n = normalize((vec4(normal.xyz, 0.0) * world).xyz);
    float diffuse = max(dot(n, -normalize(vs_uniforms_vec4[21].xyz)), 0.0);
    light = vs_uniforms_vec4[17].x * vs_uniforms_vec4[18] + vs_uniforms_vec4[19].x * diffuse * vs_uniforms_vec4[20];

    gl_Position.y = gl_Position.y * posFixup.y;
    gl_Position.xy += posFixup.zw * gl_Position.ww;
    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
