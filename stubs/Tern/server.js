#!/usr/bin/env node
// Stand-in for the maker's Tern server (tern-win64.exe --port P --dir "<solution>" --license "<file>" --app vs):
// an HTTP server on localhost that hands the analysis to the tern package. It loads the solution's .js files
// (and the external paths of .lannera/ide/config.json), reports its progress in .lannera/temp/.ide/status.json,
// answers tern's protocol (POST / with {query, files}) in the shapes the plug-in reads, and GET /namespace?dir=
// with that folder's namespace in the app holding it. Ext.define and Ext.create are modelled for tern.
'use strict';
var fs = require('fs');
var path = require('path');
var http = require('http');
var url = require('url');
var tern = require('tern');
var infer = require('tern/lib/infer');
require('tern/plugin/doc_comment');

function option(name) {
  var index = process.argv.indexOf(name);
  return index < 0 ? null : process.argv[index + 1];
}

// Windows paths from the plug-in become this machine's paths
function local(name) {
  return name.replace(/\\/g, '/');
}

var port = parseInt(option('--port'), 10);
var dir = option('--dir');
if (!port || !dir || option('--app') !== 'vs') {
  process.stderr.write('usage: tern-win64.exe --port P --dir "<solution>" --license "<file>" --app vs\n');
  process.exit(2);
}
dir = local(dir);

var statusPath = path.join(dir, '.lannera', 'temp', '.ide', 'status.json');
function status(pctComplete) {
  fs.mkdirSync(path.dirname(statusPath), { recursive: true });
  fs.writeFileSync(statusPath, JSON.stringify({ pctComplete: pctComplete }));
}

status(0);

var config = {};
var configPath = path.join(dir, '.lannera', 'ide', 'config.json');
if (fs.existsSync(configPath)) {
  try {
    config = JSON.parse(fs.readFileSync(configPath, 'utf8'));
  } catch (e) {
    process.stderr.write('invalid ide config ' + configPath + ': ' + e.message + '\n');
    process.exit(78);
  }
}
var include = (config.include || []).map(local);

infer.registerFunction('extDefine', function (_self, args, argNodes) {
  var name = argNodes && argNodes[0] && argNodes[0].value;
  if (typeof name !== 'string' || !args[1]) return infer.ANull;
  var parts = name.split('.');
  var scope = infer.cx().topScope;
  for (var i = 0; i < parts.length - 1; i++) {
    var prop = scope.defProp(parts[i]);
    var next = prop.getObjType();
    if (!next) {
      next = new infer.Obj(true, parts.slice(0, i + 1).join('.'));
      prop.addType(next);
    }
    scope = next;
  }
  args[1].propagate(scope.defProp(parts[parts.length - 1]));
  return infer.ANull;
});

infer.registerFunction('extCreate', function (_self, args, argNodes) {
  var name = argNodes && argNodes[0] && argNodes[0].value;
  if (typeof name !== 'string') return infer.ANull;
  var type = infer.cx().topScope;
  name.split('.').forEach(function (part) { type = type && type.getProp(part).getObjType(); });
  return type || infer.ANull;
});

var extDefs = {
  '!name': 'ext',
  Ext: {
    define: { '!type': 'fn(className: string, data: ?)', '!effects': ['custom extDefine'], '!doc': 'Defines a class.', '!url': 'https://docs.vendor.example/extjs/Ext.html#method-define' },
    create: { '!type': 'fn(className: string) -> ?', '!effects': ['custom extCreate'], '!doc': 'Creates an instance of a class.', '!url': 'https://docs.vendor.example/extjs/Ext.html#method-create' }
  }
};

var server = new tern.Server({
  defs: [require('tern/defs/ecmascript.json'), extDefs],
  plugins: { doc_comment: true },
  async: true,
  getFile: function (name, callback) { fs.readFile(local(name), 'utf8', callback); }
});

function sources(root, found) {
  var entries;
  try { entries = fs.readdirSync(root, { withFileTypes: true }); } catch (e) { return found; }
  entries.forEach(function (entry) {
    var full = path.join(root, entry.name);
    if (entry.isDirectory()) {
      if (['build', 'node_modules', '.lannera', 'bin', 'obj'].indexOf(entry.name) < 0) sources(full, found);
    } else if (/\.js$/.test(entry.name)) {
      found.push(full);
    }
  });
  return found;
}

// function types become {type: "function()", params, return}, as the plug-in reads them; only the
// documentation answer keeps its url, which the plug-in reads as text
function shape(answer, queryType) {
  if (!answer || typeof answer !== 'object') return answer;
  if (queryType !== 'documentation') delete answer.url;
  answer.file = absolute(answer.file);
  answer.origin = absolute(answer.origin);
  if (answer.completions) {
    answer.completions.forEach(function (completion) {
      delete completion.url;
      completion.origin = absolute(completion.origin);
      completion.lannera = !!completion.origin && path.isAbsolute(completion.origin);
    });
  }
  var fn = typeof answer.type === 'string' && /^fn\((.*)\)(?: -> (.*))?$/.exec(answer.type);
  if (fn) {
    answer.params = splitParams(fn[1]).map(function (param) {
      var colon = param.indexOf(': ');
      return { name: param.slice(0, colon), type: param.slice(colon + 2), current: false };
    });
    answer.return = fn[2] ? { type: fn[2] } : null;
    answer.type = 'function()';
  }
  return answer;
}

// tern keeps file names without their leading '/' (the origins of definitions have no '/')
function absolute(name) {
  return name && name.indexOf('/') >= 0 && !path.isAbsolute(name) ? '/' + name : name;
}

function splitParams(text) {
  var params = [], depth = 0, start = 0;
  for (var i = 0; i < text.length; i++) {
    var c = text[i];
    if (c === '(' || c === '[' || c === '{') depth++;
    else if (c === ')' || c === ']' || c === '}') depth--;
    else if (c === ',' && depth === 0) { params.push(text.slice(start, i).trim()); start = i + 1; }
  }
  if (text.trim()) params.push(text.slice(start).trim());
  return params;
}

function normalize(request) {
  (request.files || []).forEach(function (file) { file.name = local(file.name); });
  if (request.query && request.query.file) request.query.file = local(request.query.file);
  return request;
}

// the app's name, then the folder's path below the app's source folder (app, classic/src, modern/src), as Ext's loader maps classes to files
function namespaceOf(folder) {
  for (var current = local(folder); current && current !== path.dirname(current); current = path.dirname(current)) {
    var appJson = path.join(current, 'app.json');
    if (!fs.existsSync(appJson)) continue;
    var below = /^(?:app|classic\/src|modern\/src)\/(.+)$/.exec(path.relative(current, local(folder)));
    return [JSON.parse(fs.readFileSync(appJson, 'utf8')).name].concat(below ? below[1].split('/') : []).join('.');
  }
  return null;
}

function reply(response, code, body) {
  response.writeHead(code, { 'Content-Type': code === 200 ? 'application/json' : 'text/plain', 'Connection': 'close' });
  response.end(code === 200 ? JSON.stringify(body) : String(body));
}

var httpServer = http.createServer(function (request, response) {
  var parsed = url.parse(request.url, true);
  if (request.method === 'GET' && parsed.pathname === '/namespace') {
    return reply(response, 200, { namespace: namespaceOf(parsed.query.dir || '') });
  }
  if (request.method !== 'POST' || parsed.pathname !== '/') return reply(response, 404, 'not found');

  var body = '';
  request.on('data', function (chunk) { body += chunk; });
  request.on('end', function () {
    var doc;
    try { doc = normalize(JSON.parse(body)); } catch (e) { return reply(response, 400, 'invalid JSON: ' + e.message); }
    server.request(doc, function (error, answer) {
      if (error) return reply(response, 500, error.message || String(error));
      reply(response, 200, shape(answer, doc.query && doc.query.type) || {});
    });
  });
});

httpServer.on('error', function (error) {
  process.stderr.write('Tern server error: ' + error.message + '\n');
  process.exit(1);
});

httpServer.listen(port, '127.0.0.1', function () {
  console.log('Tern server listening on port ' + port + ' for ' + dir);
  var files = [dir].concat(include).reduce(function (found, root) { return sources(root, found); }, []);
  files.forEach(function (file, index) {
    server.addFile(file, fs.readFileSync(file, 'utf8'));
    status(Math.max(1, Math.floor(99 * (index + 1) / files.length)));
  });
  server.flush(function () {
    status(100);
    console.log('Parsed ' + files.length + ' files');
  });
});

process.on('SIGINT', function () {
  console.log('Tern server stopped');
  httpServer.close();
  process.exit(0);
});
