// Shared vertex shader of all techniques. A matrix takes 4 registers, register j = column j.
uniform vec4 vs_uniforms_vec4[12]; // xWorld xView xProjection
uniform vec4 posFixup;
attribute vec3 POSITION0;
attribute vec3 NORMAL0;
attribute vec2 TEXCOORD0;
varying vec3 vWorld, vDir, vNormal;
varying vec2 vUV;
#define M(i) mat4(vs_uniforms_vec4[i], vs_uniforms_vec4[i + 1], vs_uniforms_vec4[i + 2], vs_uniforms_vec4[i + 3])

void main()
{
    mat4 world = M(0);
    vec4 p = vec4(POSITION0, 1.0) * world;
    vWorld = p.xyz;
    vDir = (vec4(POSITION0, 0.0) * world).xyz; // from the object's origin
    vNormal = (vec4(NORMAL0, 0.0) * world).xyz;
    vUV = TEXCOORD0;
    gl_Position = p * M(4) * M(8);
    gl_Position.y *= posFixup.y;
    gl_Position.xy += posFixup.zw * gl_Position.ww;
    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
