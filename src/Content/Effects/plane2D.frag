uniform vec4 ps_uniforms_vec4[1];
uniform sampler2D TextureSampler;
varying vec2 uv;

void main()
{
    gl_FragColor = texture2D(TextureSampler, uv) * ps_uniforms_vec4[0].x;
}
