uniform sampler2D WaterSampler;
uniform sampler2D DirtSampler;
uniform sampler2D GrassSampler;
uniform sampler2D SnowSampler;
varying vec2 uv;
varying vec2 waterUv;
varying vec4 weights;
varying vec4 light;

void main()
{
    vec4 color = texture2D(WaterSampler, waterUv) * weights.x + texture2D(DirtSampler, uv) * weights.y
        + texture2D(GrassSampler, uv) * weights.z + texture2D(SnowSampler, uv) * weights.w;
    gl_FragColor = vec4(color.rgb * light.rgb, 1.0);
}
