// Pixel shaders, one per technique; the lines above the first technique start each of them.
varying vec3 vWorld, vDir, vNormal;
varying vec2 vUV;

// technique Ground
uniform sampler2D xTexture;
uniform sampler2D xCliff;
void main()
{
    vec3 n = normalize(vNormal);
    vec2 uv = vWorld.xz / 8.0;
    vec3 c = mix(texture2D(xCliff, uv).rgb, texture2D(xTexture, uv).rgb, smoothstep(0.6, 0.85, n.y));
    float light = 0.45 + 0.55 * max(dot(n, normalize(vec3(0.4, 1.0, 0.3))), 0.0);
    gl_FragColor = vec4(c * light, 1.0);
}

// technique Sky
void main()
{
    float t = clamp(normalize(vDir).y, 0.0, 1.0);
    gl_FragColor = vec4(mix(vec3(0.75, 0.85, 0.95), vec3(0.2, 0.4, 0.8), t), 1.0);
}

// technique TexturedNoShading
uniform sampler2D xTexture;
void main()
{
    gl_FragColor = texture2D(xTexture, vUV);
}

// technique Billboard
uniform sampler2D xTexture;
uniform vec4 ps_uniforms_vec4[1]; // xFade
void main()
{
    // Textures are premultiplied and drawn with AlphaBlend: fading scales colour and alpha.
    gl_FragColor = texture2D(xTexture, vUV) * ps_uniforms_vec4[0].x;
}
